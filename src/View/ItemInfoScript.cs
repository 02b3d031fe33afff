/*
 * Stores one gift item's id, price, image URL, level and name, and shows them on optional labels
 * and a texture.
 */
using UnityEngine;
using Model.Helper;

namespace View
{
    public class ItemInfoScript : ViewScript
    {
        public UITexture ImgGift;
        public UILabel lbl_Money;
        public UILabel lbl_Name;
        public GameObject Anchor;
        string Url;
        string ID;
        string Name;
        long Money;
        int Level;
        public ExChangeViewScript ExChange;

        void Start()
        {
            
        }

        void Update()
        {

        }
        /// <summary>
        /// Each label is updated only if it is assigned. The price is formatted without a unit.
        /// </summary>
        public void UpdateItemInfo(string _id, long _money, string _url, int _level, string _name)
        {
            ID = _id;
            Money = _money;
            Url = _url;
            Level = _level;
            Name = _name;
            if (lbl_Money != null)
            {
                lbl_Money.text = MoneyHelper.FormatRelativelyWithoutUnit(_money);
            }
            if (lbl_Name != null)
            {
                lbl_Name.text = _name;
            }
            // The image is fetched only while the texture is active in the hierarchy; otherwise it
            // keeps its previous picture.
            if (ImgGift != null && ImgGift.gameObject.activeInHierarchy)
            {
                StartCoroutine(UpdateAvatarHelper.UpdateAvatar(ImgGift, null, _url, 4, -4, 4, -4));
            }
        }

        public void ClickItem()
        {
            // Only plays the click sound; nothing else reacts here.
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        }
    }
}
