/*
 * The loading popup of a scene (HomeScene, MainGame): a busy sign over the scene while a request
 * is on its way (login, trial play, the reconnection's re-login). Open shows it and Close hides it,
 * by activating and deactivating its GameObject. It starts closed: a popup is shown only when
 * opened.
 */
using UnityEngine;

namespace View
{
    public class SimpleLoadingPopupScript : MonoBehaviour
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
