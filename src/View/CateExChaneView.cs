/*
 * Holds the data of one category button: UpdateBtnCateInfo stores the name, id, url and type and
 * shows the name on lbl_NameCate, and Btn_CateClick plays the click sound.
 */
using UnityEngine;
using DG.Tweening;
using Model.Helper;
using Model.Object;

namespace View
{
    public class CateExChaneView : ViewScript
    {

        [HideInInspector]
        public string CateName;
        [HideInInspector]
        public string CateId;
        [HideInInspector]
        public string Url;

        int type;

        public ExChangeViewScript ExChange;
        public UILabel lbl_NameCate;
        // Use this for initialization
        void Awake()
        {

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// The label is optional: when lbl_NameCate is unassigned only the fields are set, so the
        /// method still works on a button without text.
        /// </summary>
        public void UpdateBtnCateInfo(string _cateName, string _CateId, string _url, int _type)
        {
            if (lbl_NameCate != null)
            {
                lbl_NameCate.text = _cateName;
            }
            CateName = _cateName;
            CateId = _CateId;
            Url = _url;
            type = _type;
        }

        public void Btn_CateClick()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

        }
    }
}
