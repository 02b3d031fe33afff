/*
 * Switches the Xoc Dia history panel between its two containers: the list of the player's last
 * rounds and the statistics of the last 100 results per door. XocDiaHistoryViewScript opens the
 * panel on the list (ShowOrHideContainer(true, false)). One instance per table scene: the scene's
 * own, or, when the scene has none, one made at first use (it goes with the scene).
 */
using UnityEngine;

namespace View
{
    public class HistoryAndStatisticalManager : MonoBehaviour
    {
        /// <summary>
        /// Singleton instance of HistoryAndStatisticalManager.
        /// </summary>
        private static HistoryAndStatisticalManager instance = null;

        /// <summary>
        /// The list of rounds and the statistics.
        /// </summary>
        public GameObject HistoryContainer;
        public GameObject StatisticalContainer;

        public static HistoryAndStatisticalManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("HistoryAndStatisticalManager").AddComponent<HistoryAndStatisticalManager>();
                }
                return instance;
            }
        }

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Shows or hides each container.
        /// </summary>
        /// <param name="showHistory">Whether the list of rounds shows.</param>
        /// <param name="showStatistical">Whether the statistics show.</param>
        public void ShowOrHideContainer(bool showHistory, bool showStatistical)
        {
            if (HistoryContainer != null)
            {
                HistoryContainer.SetActive(showHistory);
            }
            if (StatisticalContainer != null)
            {
                StatisticalContainer.SetActive(showStatistical);
            }
        }
    }
}
