/*
 * Represents one power-up item cell. UpdateInfoItemMagic stores the item's id, price, action,
 * image url, status and message, shows the formatted price, and loads the image. OnClickItem
 * passes the stored message, price and id to PowerUpViewScript.ClickItemPowerUp, but only while
 * the status is 0.
 */
using UnityEngine;
using Model.Helper;

namespace View
{
    public class MagicGiftView : ViewScript
    {
        public UITexture imgGift;
        public UILabel lblMoney;
        private string msgMagic;
        private string id;
        private int action;
        private string url;
        public int status;
        private long cash;
        /// <summary>
        /// Must be assigned before a click with status 0, because OnClickItem calls through it.
        /// </summary>
        public PowerUpViewScript PowerUp;
        
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void UpdateInfoItemMagic(string _id, long money, int _action, string _url, int _status, string msg)
        {
            id = _id;
            cash = money;
            action = _action;
            url = _url;
            status = _status;
            msgMagic = msg;

            if (lblMoney != null)
            {
                // Shows the price in the relative format without a unit.
                lblMoney.text = MoneyHelper.FormatRelativelyWithoutUnit(cash);
            }

            // Skipped while the image is inactive in the hierarchy. An item updated while hidden
            // keeps its old picture until it is updated again while visible.
            if (imgGift != null && imgGift.gameObject.activeInHierarchy)
            {
                StartCoroutine(UpdateAvatarHelper.UpdateAvatar(imgGift, url));
            }
        }

        public void OnClickItem(GameObject sender)
        {
            // Any status other than 0 makes the click do nothing.
            if (status == 0)
            {
                PowerUp.ClickItemPowerUp(msgMagic, cash, id, sender);
            }
        }


    }
}
