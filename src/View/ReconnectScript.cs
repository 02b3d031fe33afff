/*
 * The reconnecting popup of a scene (HomeScene, MainGame): shown over the scene from the moment
 * the connection to the server drops until it is back (or given up). Open shows it and Close hides
 * it, by activating and deactivating its GameObject. It starts closed: a popup is shown only when
 * opened.
 */
using UnityEngine;

namespace View
{
    public class ReconnectScript : MonoBehaviour
    {
        /// <summary>
        /// Whether the popup is open, set before its GameObject is activated so that Awake, which
        /// runs at the first activation, does not close it again.
        /// </summary>
        private bool isOpen;

        private void Awake()
        {
            if (!isOpen)
            {
                gameObject.SetActive(false);
            }
        }

        public void Open()
        {
            isOpen = true;
            gameObject.SetActive(true);
        }

        public void Close()
        {
            isOpen = false;
            gameObject.SetActive(false);
        }
    }
}
