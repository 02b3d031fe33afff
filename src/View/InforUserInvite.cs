using Model.Helper;
using UnityEngine;
namespace View
{
    // Them bien status de xac dinh trang thai nguoi choi
    // status = 0: Offline
    // status = 1: Online
    // status = 2: Play game
    public class InforUserInvite : ViewScript
    {
        public UITexture Avatar;         
        public UILabel lbl_GoldCash;    
        public UILabel lbl_SilverCash;    
        public UILabel lbl_UserName;
        public UILabel lbl_Status;    
        public UISprite spr_State;   
        public GameObject ClickSelect;      

        void Start()
        {

        }

        void Update()
        {

        }

        public void UpdateInfoUser(string UserName, long GoldCash, long SilverCash, string DisplayName,int status)
        {
            if (Avatar != null)
            {
                StartCoroutine(UpdateAvatarHelper.UpdateAvatar(Avatar, UpdateAvatarHelper.linkPrefix + UserName));

            }
            if (lbl_GoldCash != null)
            { 
                lbl_GoldCash.text = MoneyHelper.FormatRelativelyWithoutUnit(GoldCash); 
            }
            if (lbl_SilverCash != null)
            { 
                lbl_SilverCash.text = MoneyHelper.FormatRelativelyWithoutUnit(SilverCash);
            }
            if (lbl_UserName != null)
            {
                lbl_UserName.text = DisplayName.Equals(string.Empty) ? UserName : DisplayName;
            }
            if (status == 0)
            {
                lbl_Status.text = LangHelper.GetText("poker_invite_offline");
                spr_State.spriteName = "PlayerSum";
            }
            else
            {
                spr_State.spriteName = "iconPlayer";
                if (status == 1)
                {
                    lbl_Status.text = LangHelper.GetText("poker_invite_online");
                }
                else if (status == 2)
                {
                    lbl_Status.text = LangHelper.GetText("poker_invite_playgame");
                }
                
            }
        }
    }
}
