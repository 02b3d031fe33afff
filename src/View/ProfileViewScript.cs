/*
 * Drives the lobby profile panel for the local player or for another user. It slides the panel's
 * widgets in and out, fills in money, level and hand statistics, changes the avatar, sends gold or
 * silver to another account and handles friend requests. User actions call
 * Controller.OnHandleEvent with a parameter dictionary. Replies come back through the handlers
 * registered in Awake, and each wraps a coroutine in an IEnumeratorS with an OnIEnumeratorEnd and
 * hands it to RunViewScript. The userName field records whose profile is shown and decides whether
 * results also reach ClientHelper.UserInfo and the footer. An avatar change runs in order: texture
 * encoded into arrByteAva, SendCMN0, upload in ShowCMN0, then SendACC3 with the stored URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Controller;
using DG.Tweening;
using Model.Helper;
using Model.Object;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace View
{
    /// <summary>
    /// Awake stores this component in the static Instance field, and every controller reply reaches
    /// it through the handlers registered there.
    /// </summary>
    public class ProfileViewScript: ViewScript
    {
        #region ------ REGION VARIABLES ------

        /// <summary>
        /// Alphabet for RandomString, so each generated file-name character is one of these 26
        /// uppercase letters.
        /// </summary>
        private const string _chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        public static ProfileViewScript Instance;
        /// <summary>
        /// Holds the most recent coroutine built by a reply handler; each handler overwrites it
        /// before passing it to RunViewScript.
        /// </summary>
        private IEnumerator ienu;
        private IEnumeratorS ienus1;
        
        public GameObject ContainerProfile;
        public GameObject BackGround;
        public GameObject Anchor;
        public GameObject AnchorFooter;
        public UITexture Avatar;
        public UISprite bgHideChooseImage;
        
        /// <summary>
        /// obj_Me and obj_User are switched against each other by OpenProfile, so exactly one of
        /// the two button groups is visible.
        /// </summary>
        public GameObject obj_Me;
        public GameObject obj_User;
        public GameObject obj_Silver;
        public GameObject obj_Gold;
        public GameObject obj_Levl;
        public GameObject obj_InboxMe;
        public GameObject obj_InfoMe;
        public GameObject obj_AvaMe;
        public GameObject obj_giveMoneyUser;
        public GameObject obj_MeUserGiveMoney;
        public GameObject obj_InboxUser;
        public GameObject obj_AddFriendUser;
        public GameObject obj_UnFriendUser;
        public GameObject ObjWin;
        public GameObject ObjLose;
        public GameObject ObjBigWin;
        public GameObject showResulft;
        public GameObject ChooseCamera;

        public UILabel lbl_Win;
        public UILabel lbl_Lose;
        public UILabel lbl_BigWin;
        public UILabel lbl_Cash_Gold;
        public UILabel lbl_Cash_Silver;
        public UILabel lbl_Level;
        public UILabel lbl_UserName;
        public UILabel lbl_FullName;

        /// <summary>
        /// Name of the profile being shown. OpenProfile and UpdateMoneyACC0 set it, and
        /// Click_GiveCash overwrites it with the typed receiver. Later add-friend, unfriend, mail
        /// and setCash checks use whichever value was set last.
        /// </summary>
        private string userName;
        /// <summary>
        /// Name shown for the profile: the full name when one was given, otherwise the user name.
        /// The give-cash confirmation and Click_SendMail read it.
        /// </summary>
        private string Displayname;
        private long Money;
        /// <summary>
        /// Off-screen x position for the sliding widgets, taken from the background texture width
        /// in Start. SetPosObj moves widgets here to hide them and to 0 to show them.
        /// </summary>
        private float XPos;
        
        //Chenge Avatar
        public byte[] arrByteAva;
        /// <summary>
        /// Only ShowResulftUpAvatar touches this, clearing it when its message has faded out.
        /// </summary>
        private IEnumerator Thread;
        private Texture2D sourceTex;

        // Tang Xu
        
        [Header("Tang Xu")]
        public GameObject Chosse_TangXu;
        public UISlider SliderTangXu;
        public UILabel lbl_Cash ;
        public UILabel lbl_cashMin ;
        public UILabel lbl_cashMax ;
        public UILabel lbl_NoCash ;
        public UIButton bg_hide ;
        public UIButton btn_cashGold ;
        public UIButton btn_cashSilver ;
        public GameObject btn_GiveCash;
        
        public UIInput ip_receiver ;
        public UIInput ip_retype_receiver;
        public UIInput ip_give_cash ;
        
        #endregion       
        /// <summary>
        /// Amount to give, in the currency chosen by isGiveCashGold. The slider helpers set it,
        /// Click_GiveCash replaces it with the typed amount, and ConfirmExChange sends it.
        /// </summary>
        private long giveCash;
        /// <summary>
        /// Upper end of the slider range used by GetCashGift; the currency choice methods set it
        /// together with cashMax.
        /// </summary>
        private long Cash_Max;

        //Gio Bien doi Avatar
        public GameObject ObjChangeAvatar;
        public UISprite bg_HideChangeAvatar;
        
        /// <summary>
        /// Lower and upper give limits. They start at the silver values and are replaced each time
        /// a currency is chosen.
        /// </summary>
        private long cashMin = 2000;
        private long cashMax = 3000000;

        //Doi Avatar
        [Header("ĐỔi AVATAR")] public List<GameObject> LstObj_Avatar = new List<GameObject>();

        /// <summary>
        /// Receiver names may contain only ASCII letters, digits, underscore and dot. The pattern
        /// also matches an empty string, but Click_GiveCash rejects empty names before it is
        /// tested.
        /// </summary>
        private Regex regexUname = new Regex(@"^[a-zA-Z0-9_.]*$");

        [Header("Magic")]
        public GameObject powerMe;

        public string UserAddFriend;
        public string FullUserName;
        /// <summary>
        /// Set true when gold is chosen with enough balance and false when silver is chosen with
        /// enough balance. A choice blocked by a low balance leaves it unchanged.
        /// </summary>
        private bool isGiveCashGold;
        /// <summary>
        /// True when the avatar comes from the built-in tile list, false when it comes from the
        /// album or camera. ChangeAvatar reads it to decide which index to save.
        /// </summary>
        private bool isAvatarDefault;
        /// <summary>
        /// Keeps Click_ChooseAvatar inert until the built-in avatar popup has finished opening.
        /// </summary>
        private bool isClickAvatar;
        /// <summary>
        /// Index into LstObj_Avatar of the highlighted built-in avatar; ClickChangeAvatar applies
        /// it and ChangeAvatar saves it.
        /// </summary>
        private int getLstImage;
        /// <summary>
        /// True while the shown profile was opened from the friend list and is not the local user.
        /// It makes OpenGiveCash prefill the receiver and makes the confirmation use Displayname.
        /// </summary>
        private bool is_calling_from_friend_list;

        private readonly Random _rng = new Random();
        /// <summary>
        /// Receiver name that OpenGiveCash copies into both receiver inputs when the give-cash
        /// popup opens from a friend's profile.
        /// </summary>
        private string cache_friend_uname = string.Empty;

        #region ------ OVERRIDES ------

        #endregion
        #region ------ CONTROLLER FUNCTIONS ------

        private void Awake()
        {
            Instance = this;

            // Each handler registered here takes the dictionary delivered with a controller result
            // and starts the matching coroutine.
            RegisterUpdater(ShowACC0);
            RegisterUpdater(ShowProfile);
            RegisterUpdater(ShowCMN0);
            RegisterUpdater(UpdateAvatar);

            RegisterUpdater(ReceiveFRI1);
            RegisterUpdater(PushFRI1);
            RegisterUpdater(ReceiveFRI2);

            RegisterUpdater(ReceiveACC4);
            RegisterUpdater(PushACC4);

            // The method group resolves to the dictionary overload of ShowVisibleAddFriendButton,
            // not the coroutine overload with the same name.
            RegisterUpdater(ShowVisibleAddFriendButton);
        }

        // Use this for initialization
        void Start()
        {
            // The controller must exist before anything calls OnHandleEvent, including
            // UpdateMoneyACC0 started at the end of Start.
            Controller = new ProfileController();
            Controller.StartController(this);

            // Widgets start pushed right by one background width with no delay between groups, so
            // the panel opens with them off-screen.
            XPos = BackGround.GetComponent<UITexture>().width;
            StartCoroutine(SetPosObj(XPos, 0));

            //Hanh dong Doi Avatar
            for (var i = 0; i < LstObj_Avatar.Count; i++)
            {
                // Each built-in tile reports its own GameObject to Click_ChooseAvatar, which finds
                // the tile's index by comparing it with the list.
                UIEventListener.Get(LstObj_Avatar[i].gameObject).onClick += Click_ChooseAvatar;
            }

            // The tiles are taken to share one parent carrying a UIScrollView. Scrolling is reset,
            // and the avatar popup starts at zero scale so it is hidden.
            LstObj_Avatar[0].transform.parent.GetComponent<UIScrollView>().ResetPosition();
            ObjChangeAvatar.transform.localScale = Vector3.zero;

            lbl_Cash_Gold.color = Color.yellow;

            //Hanh Dong Tang Xu
            UIEventListener.Get(btn_GiveCash.gameObject).onClick += Click_GiveCash;

            // Fills the money labels from cached values and then requests the local profile.
            StartCoroutine(UpdateMoneyACC0());
        }
               
    
        #endregion
        #region ------ FUNCTIONS ------

        /// <summary>
        /// Shows the cached balances at once. After half a second it marks the local user as shown
        /// and asks the controller for the profile, so level and statistics follow.
        /// </summary>
        IEnumerator UpdateMoneyACC0()
        {
            var _param = new Dictionary<string, object>();
            _param.Add("CashSilver", ClientHelper.UserInfo.CASH_SILVER);
            _param.Add("CashGold", ClientHelper.UserInfo.CASH_GOLD);
            ShowACC0(_param);

            yield return new WaitForSeconds(0.5f);

            var param = new Dictionary<string, object>();
            // userName must equal the local name before the ShowProfile reply is handled, because
            // setDataProfile and setCash update the footer and UserInfo only for the local user.
            userName = ClientHelper.UserInfo.UNAME;
            param.Add("UserName", ClientHelper.UserInfo.UNAME);
            Controller.OnHandleEvent("ShowProfile", param);
        }

        /// <summary>
        /// Moves the profile widgets to x = pos in nine staggered groups, waiting time seconds
        /// between groups; each move is a 0.3 second FeatureEffect. There are eight waits, so with
        /// time 0.05 the last group starts 0.4 seconds after the first. A widget is skipped if its
        /// reference is null or the view is flagged destroyed.
        /// </summary>
        private IEnumerator SetPosObj(float pos, float time, int i = 0)
        {
            if(obj_Levl!=null && !isdestroyed)
                DialogHelper.FeatureEffect(obj_Levl.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            yield return new WaitForSeconds(time);
            if(obj_Gold!=null && !isdestroyed)
                DialogHelper.FeatureEffect(obj_Gold.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            yield return new WaitForSeconds(time);
            if(obj_Silver!=null && !isdestroyed)
                DialogHelper.FeatureEffect(obj_Silver.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            yield return new WaitForSeconds(time);
            if(obj_InboxMe!=null && !isdestroyed)
                DialogHelper.FeatureEffect(obj_InboxMe.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            if(obj_giveMoneyUser!=null && !isdestroyed)
                DialogHelper.FeatureEffect(obj_giveMoneyUser.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            if(obj_MeUserGiveMoney!=null && !isdestroyed)
                DialogHelper.FeatureEffect(obj_MeUserGiveMoney.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            
            yield return new WaitForSeconds(time);
            if(obj_InfoMe!=null && !isdestroyed)
                DialogHelper.FeatureEffect(obj_InfoMe.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            if(obj_InboxUser!=null && !isdestroyed)
                DialogHelper.FeatureEffect(obj_InboxUser.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            yield return new WaitForSeconds(time);
            if(obj_AvaMe!=null && !isdestroyed)
                DialogHelper.FeatureEffect(obj_AvaMe.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            if(obj_AddFriendUser!=null && !isdestroyed)
                DialogHelper.FeatureEffect(obj_AddFriendUser.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            if(obj_UnFriendUser!=null && !isdestroyed)
                DialogHelper.FeatureEffect(obj_UnFriendUser.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            
            yield return new WaitForSeconds(time);
            if(ObjWin!=null && !isdestroyed)
                DialogHelper.FeatureEffect(ObjWin.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            
            yield return new WaitForSeconds(time);
            if(ObjLose!=null && !isdestroyed)
                DialogHelper.FeatureEffect(ObjLose.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
            
            yield return new WaitForSeconds(time);
            if(ObjBigWin!=null && !isdestroyed)
                DialogHelper.FeatureEffect(ObjBigWin.gameObject, new Vector3(pos, 0, 0), null, 0.3f);
        }
        

        /// <summary>
        /// Trial accounts hear the click sound, but the settings form is not opened.
        /// </summary>
        public void ClickOpenChangeInfo()
        {
            //Click Sound
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            if (ClientHelper.UserInfo.LOGIN_TYPE != ClientHelper.UserInfo.LoginType.TRYAL)
            {
                SettingView.Instance.OpenChangeInfor_External();
            }
        }

        /// <summary>
        /// Opens the panel for the local player with the cached user and display names.
        /// </summary>
        public void Click_Avatar()
        {
            OpenProfile(ClientHelper.UserInfo.UNAME, ClientHelper.UserInfo.DISPLAY_NAME);
        }
        
        /// <summary>
        /// Shows the panel for _username. For other users, ava supplies the avatar when given;
        /// otherwise the avatar is loaded by URL, and fullName becomes the headline, falling back
        /// to _username when empty. The friend-list flag swaps in the unfriend button, locks both
        /// receiver inputs and caches the name for give-cash. After the widgets slide in, SendACC0
        /// requests profile and money half a second later.
        /// </summary>
        public void OpenProfile(string _username, string fullName = "", UITexture ava = null, bool is_open_from_friend_list = false)
        {
            //Audio
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            ContainerProfile.GetComponent<UIWidget>().alpha = 1;
            DialogHelper.FeatureEffect(BackGround.gameObject, Vector3.zero, null, 0.3f);
            userName = _username;

            if (_username == ClientHelper.UserInfo.UNAME)
            {
                // The local avatar is reused from the footer rather than downloaded again.
                Avatar.mainTexture = FooterViewScript.Instance.Avatar.mainTexture;
                obj_Me.gameObject.SetActive(true);
                obj_User.gameObject.SetActive(false);

                //Doi Avatar
                if (ClientHelper.UserInfo.LOGIN_TYPE == ClientHelper.UserInfo.LoginType.TRYAL)
                {
                    // Trial accounts see the edit-info icon faded to 0.3 alpha, and its collider
                    // is disabled so it cannot be clicked.
                    TweenAlpha.Begin(obj_InfoMe.transform.FindChild("icondoitt").gameObject, 0, 0.3f);
                    obj_InfoMe.GetComponentInChildren<BoxCollider>().enabled = false;
                }
                else
                {
                    TweenAlpha.Begin(obj_InfoMe.transform.FindChild("icondoitt").gameObject, 0, 1);
                    obj_InfoMe.GetComponentInChildren<BoxCollider>().enabled = true;
                }

                lbl_UserName.text = _username;
                lbl_FullName.gameObject.SetActive(true);
                lbl_FullName.text = fullName;
                Displayname = fullName;
            }
            else
            {
                obj_Me.gameObject.SetActive(false);
                obj_User.gameObject.SetActive(true);

                if (ava != null)
                {
                    Avatar.mainTexture = ava.mainTexture;
                }
                else
                {
                    // The avatar is fetched from the cache or downloaded, using the helper's link
                    // prefix followed by the user name.
                    ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(UpdateAvatarHelper.linkPrefix + userName, Avatar);
                }

                lbl_FullName.gameObject.SetActive(false);

                if (fullName.Equals(string.Empty))
                {
                    Displayname = _username;
                    lbl_UserName.text = _username;
                }
                else
                {
                    lbl_UserName.text = fullName;
                    Displayname = fullName;
                }
            }

            // Reset on every open, so the flag from an earlier friend profile does not carry over
            // to the next one.
            is_calling_from_friend_list = false;

            // Opening your own profile from the friend list still takes the else branch and shows
            // add-friend.
            if (is_open_from_friend_list && userName != ClientHelper.UserInfo.UNAME)
            {
                obj_AddFriendUser.SetActive(false);
                obj_UnFriendUser.SetActive(true);
                cache_friend_uname = _username;
                is_calling_from_friend_list = true;
                // The receiver inputs are locked so that the friend name OpenGiveCash puts there
                // cannot be edited.
                ip_receiver.GetComponent<BoxCollider>().enabled = false;
                ip_retype_receiver.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                obj_AddFriendUser.SetActive(true);
                obj_UnFriendUser.SetActive(false);
                ip_receiver.GetComponent<BoxCollider>().enabled = true;
                ip_retype_receiver.GetComponent<BoxCollider>().enabled = true;
            }

            StartCoroutine(SetPosObj(0, 0.05f));
            StartCoroutine(SendACC0(_username));
        }

        /// <summary>
        /// Plays the hide effect, then starts the slide-out, a money and profile refresh for the
        /// local user, and the closing of the image chooser and the built-in avatar popups, without
        /// waiting for any of them.
        /// </summary>
        public void CloseProfile()
        {
            //Audio
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            EffectMain_LobbyViewScript.Instance.ShowBackgroundHide();
            
            StartCoroutine(IECloseProfile());
            StartCoroutine(UpdateMoneyACC0());
            CloseChooseImage();
            CloseChangeAvatarDefault();
        }

         /// <summary>
         /// Widgets slide back to XPos. After 0.1 seconds the background moves to y = -640 with
         /// Alpha as its completion callback, then the avatar is set to the avatarDefault resource.
         /// </summary>
         IEnumerator IECloseProfile()
         {
             StartCoroutine(SetPosObj(XPos, 0.01f));
             yield return new WaitForSeconds(0.1f);
             DialogHelper.FeatureEffect(BackGround.gameObject, new Vector3(BackGround.transform.localPosition.x, -640), Alpha, 0.3f);
             Avatar.mainTexture = (Texture) Resources.Load("avatarDefault");
         }

        /// <summary>
        /// Completion callback of the slide-out. It hides the container and clears the money and
        /// level labels, so stale numbers are not shown while the next profile loads.
        /// </summary>
        public void Alpha()
        {
            ContainerProfile.GetComponent<UIWidget>().alpha = 0;
            lbl_Cash_Gold.text = string.Empty;
            lbl_Cash_Silver.text = string.Empty;
            lbl_Level.text = string.Empty;
        }

        private void ClickAvatar()
        {
        }

        #endregion
        #region ------ PROTOCOL:ACC ------

        /// <summary>
        /// Waits half a second, then sends both ShowProfile and SendACC0 with the same UserName
        /// dictionary.
        /// </summary>
        private IEnumerator SendACC0(string UserName)
        {
            yield return new WaitForSeconds(0.5f);
            var param = new Dictionary<string, object>();
            param.Add("UserName", UserName);
            Controller.OnHandleEvent("ShowProfile", param);
            Controller.OnHandleEvent("SendACC0", param);
            yield return new WaitForSeconds(0.1f);
        }

        /// <summary>
        /// Money reply handler. Both entries must be boxed long values, because the unboxing casts
        /// throw on any other type.
        /// </summary>
        private void ShowACC0(Dictionary<string, object> param)
        {
            var cashGold = (long) param["CashGold"];
            var cashSilver = (long) param["CashSilver"];

            // The OnIEnumeratorEnd is passed into the coroutine, which calls end.OnEnd(this) when
            // it finishes.
            OnIEnumeratorEnd oie = new OnIEnumeratorEnd();
            ienu = setCash(cashGold, cashSilver, oie);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, oie);
            RunViewScript(ienus1, false);
        }

        /// <summary>
        /// Labels show the received amounts, and the shared UserInfo balances and footer change
        /// only when the shown profile is the local user. When the view is flagged destroyed, the
        /// whole body, including end.OnEnd, is skipped.
        /// </summary>
        IEnumerator setCash(long cashGold, long cashSilver, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                lbl_Cash_Gold.text = MoneyHelper.FormatNumberAbsolute(cashGold);
                lbl_Cash_Silver.text = MoneyHelper.FormatNumberAbsolute(cashSilver);

                if (userName == ClientHelper.UserInfo.UNAME)
                {
                    ClientHelper.UserInfo.CASH_GOLD = cashGold;
                    ClientHelper.UserInfo.CASH_SILVER = cashSilver;
                    FooterViewScript.Instance.UpdateMoneyUser(cashGold, cashSilver);
                }

                yield return null;
                end.OnEnd(this);
            }
        }

        /// <summary>
        /// Profile reply handler. The int and long unboxing casts throw if an entry arrives boxed
        /// as another numeric type.
        /// </summary>
        private void ShowProfile(Dictionary<string, object> param)
        {
            var Level = (int) param["Level"];
            var Exp = (int) param["Exp"];
            var MExp = (int) param["MExp"];
            var TotalHand = (int) param["TotalHand"];
            var WHand = (int) param["WHand"];
            var MWCash = (long) param["MWCash"];
            var MLCash = (long) param["MLCash"];
            var DHand = (int) param["DHand"]; //DHand is number of Draw Hand

            OnIEnumeratorEnd oie = new OnIEnumeratorEnd();
            ienu = setDataProfile(Level, Exp, MExp, TotalHand, WHand, MWCash, MLCash, DHand, oie);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, oie);
            RunViewScript(ienus1, false);
        }

        /// <summary>
        /// Level, Exp and MExp go to the footer only for the local user. The labels then get the
        /// level, the win and lose counts with percentages of TotalHand, and MWCash as the big-win
        /// amount.
        /// </summary>
        IEnumerator setDataProfile(int Level, int Exp, int MExp, int TotalHand, int WHand, long MWCash, long MLCash, int DHand, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                if (userName.Equals(ClientHelper.UserInfo.UNAME))
                {
                    StartCoroutine(FooterViewScript.Instance.UpdateLevel(Level, Exp, MExp));
                }

                yield return new WaitForSeconds(0.01f);
            
                lbl_Level.text = Level.ToString();

                // Percentages are formatted with at most two decimals. TotalHand 10, WHand 4 and
                // DHand 1 show "4 (40%)" for wins and LHand 5 as "5 (50%)" for losses.
                var pWin = GetPercent(TotalHand, WHand);
                lbl_Win.text = WHand + " (" + String.Format("{0:0.##}", pWin) + "%)";

                var pDHand = GetPercent(TotalHand, DHand);

                //Lose hands exclude draw hands: LHand = TotalHand - (WHand + DHand)
                var LHand = TotalHand - (WHand + DHand);
                var pLHand = GetPercent(TotalHand, LHand);
            
                lbl_Lose.text = LHand + " (" + String.Format("{0:0.##}", pLHand) + "%)";
            
                lbl_BigWin.text = MoneyHelper.FormatNumberAbsolute(MWCash);
            
                end.OnEnd(this);
            }
        }

     
        //b - full value
        //a - sub value
        public double GetPercent(long b, long a)
        {
            // A zero total returns 0 instead of dividing by zero, so a player with no hands shows
            // 0% everywhere.
            if (b == 0)
            {
                return 0d;
            }
            
            // Computed in decimal as a divided by one percent of b, then converted to double: b =
            // 200 and a = 50 give 50 / 2 = 25. The result is not clamped, so a greater than b
            // gives more than 100.
            return (double)((decimal)a / ((decimal)b / 100));
        }

        // Camera va Library
        public void ClickCamera()
        {
            //Click Sound
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            // The chooser is scaled up both by a DOTween scale and through PopupEffect, and the
            // dimming background behind it is enabled.
            ChooseCamera.transform.DOScale(Vector3.one, 0.3f);
            DialogHelper.PopupEffect(ChooseCamera.gameObject, Vector3.one, false, null, 0.3f);
            bgHideChooseImage.gameObject.SetActive(true);

            System.GC.Collect(); //large RAM while open camera Android
        }

        public void CloseChooseImage()
        {
            // The dimming background is turned off only in the completion callback, after the
            // shrink animation.
            DialogHelper.PopupEffect(ChooseCamera.gameObject, Vector3.zero, false, () => { bgHideChooseImage.gameObject.SetActive(false); }, 0.3f);
        }

        public void OnClickOpentAlbum()
        {
            // Marks the next avatar as a photo, so ChangeAvatar saves index 0 for it.
            isAvatarDefault = false;
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            AppFunctionHelper.ActionPickPhotoANDROID(ImageTaker);
        }

        public void OnClickOpenCamera()
        {
            isAvatarDefault = false;
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            AppFunctionHelper.ActionTakePhotoANDROID(ImageTaker);
        }

        public void ImageTaker(string imgpath, bool isError)
        {           
            if (isError && imgpath != string.Empty)
            {
                var path = "file://" + imgpath;
                StartCoroutine(LoadImageTaker(path));
            }
        }

        /// <summary>
        /// Loads the file and passes a non-null texture to textureLoaded; the WWW is disposed when
        /// the using block ends.
        /// </summary>
        private IEnumerator LoadImageTaker(string path)
        {
            using (var www = new WWW(path))
            {
                yield return www;

                var tex = www.texture;
                if (tex != null)
                {
                    textureLoaded(tex);
                }
            }
        }
        
        /// <summary>
        /// Shared end of every avatar change, from a photo or a built-in tile. The texture goes
        /// through TextureScale.Bilinear at 150 by 150, is shown in the avatar widget anchored 4
        /// pixels inside Anchor, and is encoded to PNG into arrByteAva. SendCMN0 goes out only
        /// after arrByteAva is filled, because ShowCMN0 uploads whatever that field holds when the
        /// reply arrives.
        /// </summary>
        public void textureLoaded(Texture2D texture)
        {
            TextureScale.Bilinear(texture, 150, 150);
            texture.Apply();
            NotifyView.Instance.CallNotify(LangHelper.GetText("profile_upavatar"), 230);

            //Show image
            Avatar.mainTexture = texture;
            // Anchors are cleared before MakePixelPerfect sizes the widget from the texture, then
            // set again to fit inside Anchor.
            Avatar.GetComponent<UIWidget>().ResetAnchors();
            Avatar.MakePixelPerfect();
            Avatar.GetComponent<UIWidget>().SetAnchor(Anchor, 4, 4, -4, -4);
            Resources.UnloadUnusedAssets();

            arrByteAva = texture.EncodeToPNG();
            var param = new Dictionary<string, object>();
            Controller.OnHandleEvent("SendCMN0", param);
            CloseChooseImage();
        }

        #endregion

        #region ------ PROTOCOL:CMN ------

        /// <summary>
        /// Upload-URL reply. avataUrl must be a string; it is the base URL the photo is posted to.
        /// </summary>
        private void ShowCMN0(Dictionary<string, object> param)
        {
            var urlphoto = (string) param["avataUrl"];
            OnIEnumeratorEnd oie = new OnIEnumeratorEnd();
            ienu = UploadPNG(urlphoto, oie);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, oie);
            RunViewScript(ienus1, false);
        }

        /// <summary>
        /// Posts arrByteAva to base/photos/UploadPhoto/(32 random letters).jpg/a with a synchronous
        /// HttpWebRequest and reads the body as ASCII. A WebException shows the error popup and
        /// ends the coroutine. The same bytes are then posted through WWW, and if that reports no
        /// error, SendACC3 is sent with the first response as its url.
        /// </summary>
        private IEnumerator UploadPNG(string _url, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                string url = _url;

                // The random 32-letter name keeps each upload at a separate path; the fixed "a" is
                // the last path segment.
                string requestUrl = string.Format("{0}/photos/UploadPhoto/{1}/{2}", url, RandomString(32) + ".jpg", "a");

                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(requestUrl);
                request.Method = "POST";

                request.ContentType = "text/plain";

                byte[] fileToSend = arrByteAva;
                request.ContentLength = fileToSend.Length;
                var responseText = string.Empty;

                try
                {
                    using (Stream requestStream = request.GetRequestStream())
                    {
                        requestStream.Write(fileToSend, 0, fileToSend.Length);
                        requestStream.Close();
                    }

                    using (HttpWebResponse response = (HttpWebResponse) request.GetResponse())
                    {
                        using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.ASCII))
                        {
                            responseText = reader.ReadToEnd();
                        }

                        Debug.LogError("Response " + responseText);
                    }
                }
                catch (WebException)
                {
                    PopupViewScript.GetInstance()
                        .ShowAlertPopup(LangHelper.GetText("changeavatarerr"), null, "ok_default", 1, string.Empty, -1);
                    end.OnEnd(this);
                    yield break;
                }


                UTF8Encoding encoding = new UTF8Encoding();

                var postHeader = new Hashtable();
                postHeader.Add("Content-Type", "text/plain");
                postHeader.Add("Content-Length", fileToSend.Length);

                WWW w = new WWW(requestUrl, fileToSend, postHeader);

                yield return w;
                if (w.error != null)
                {
                    PopupViewScript.GetInstance()
                        .ShowAlertPopup(LangHelper.GetText("changeavatarerr"), null, "ok_default", 1, string.Empty, -1);
                }
                else
                {
                    var param = new Dictionary<string, object>();
                    var re = w.text;
                    var st = re.Replace("\\", string.Empty);
                    // For a first response of "abc.jpg" with quotes, the quotes are stripped and
                    // the base URL is prefixed directly, with no separator added between them.
                    responseText = url + responseText.Replace("\"", string.Empty);

                    param.Add("url", responseText);
                    Controller.OnHandleEvent("SendACC3", param);
                }

                yield return null;
                end.OnEnd(this);
            }
        }

        /// <summary>
        /// Builds size characters drawn from _chars. Random.Range with int bounds excludes the
        /// upper bound, so indexes run from 0 to 25.
        /// </summary>
        private string RandomString(int size)
        {
            char[] buffer = new char[size];

            for (int i = 0; i < size; i++)
            {
                buffer[i] = _chars[Random.Range(0, _chars.Length)];
            }

            return new string(buffer);
        }

        #endregion

        #region ------ PROTOCOL:ACC3 ------

        /// <summary>
        /// Avatar-saved reply handler; avataUrl must be a string, and the handler starts
        /// ChangeAvatar.
        /// </summary>
        private void UpdateAvatar(Dictionary<string, object> param)
        {
            var urlphoto = (string) param["avataUrl"];
            OnIEnumeratorEnd oie = new OnIEnumeratorEnd();
            ienu = ChangeAvatar(urlphoto, oie);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, oie);
            RunViewScript(ienus1, false);
        }
        
        /// <summary>
        /// Updates the footer avatar and shows a success notice. Under a PlayerPrefs key equal to
        /// the user name it stores the chosen built-in index, or 0 for a photo.
        /// OpenChangeAvatarDefault reads that key to pick the tile to highlight, so after a photo
        /// the first tile is highlighted.
        /// </summary>
        IEnumerator ChangeAvatar(string url, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                FooterViewScript.Instance.UpdateAvatarFooter();

                NotifyView.Instance.CallNotify(LangHelper.GetText("setting_changeaccsusscess"), 230);
                string UName = ClientHelper.UserInfo.UNAME;

                if (isAvatarDefault)
                {
                    PlayerPrefs.SetInt(UName, getLstImage);
                }
                else
                {
                    PlayerPrefs.SetInt(UName, 0);
                }

                yield return null;
                end.OnEnd(this);
            }
        }

        /// <summary>
        /// Shows msg in the result label and fades it in over 0.3 seconds. It stays five seconds,
        /// then fades out, and Thread is cleared.
        /// </summary>
        private IEnumerator ShowResulftUpAvatar(string msg)
        {
            showResulft.GetComponentInChildren<UILabel>().text = "[e6cb7a]" + msg + "[-]";
            TweenAlpha.Begin(showResulft.gameObject, 0.3f, 1);
            yield return new WaitForSeconds(5);
            TweenAlpha.Begin(showResulft.gameObject, 0.3f, 0);
            Thread = null;
        }


        private void ShowCenterAnnoucement(string msg)
        {
            NotifyView.Instance.CallNotify(msg, 230);
        }
       
        /// <summary>
        /// Validates the give-cash form in order and stops at the first failure with a notice. The
        /// failures are: receiver empty, retype empty, names differ, names fail regexUname, amount
        /// empty, amount not a long, and amount zero or negative. The typed amount replaces any
        /// slider value. Nothing is sent here; the confirm popup calls ConfirmExChange.
        /// </summary>
        public void Click_GiveCash(GameObject sender)
        {
            Debug.LogError("Click_GiveCash");

            var u1 = ip_receiver.value.Trim();
            var u2 = ip_retype_receiver.value.Trim();
            var c = ip_give_cash.value.Trim();
            if (string.IsNullOrEmpty(u1))
            {
                this.ShowCenterAnnoucement(
                    Model.Helper.LangHelper.GetText("givecash_receiver_null"));
                return;
            }
            if (string.IsNullOrEmpty(u2))
            {
                this.ShowCenterAnnoucement(
                    Model.Helper.LangHelper.GetText("givecash_retype_receiver_null"));
                return;
            }
            if (u1 != u2)
            {
                this.ShowCenterAnnoucement(
                    Model.Helper.LangHelper.GetText("givecash_receiver_not_match"));
                return;
            }
            if (!regexUname.IsMatch(u1) || !regexUname.IsMatch(u2))
            {
                this.ShowCenterAnnoucement(
                    Model.Helper.LangHelper.GetText("givecash_receiver_format_fail"));
                return;
            }
            
            if (string.IsNullOrEmpty(c))
            {
                this.ShowCenterAnnoucement(
                    Model.Helper.LangHelper.GetText("givecash_cash_null"));
                return;
            }
            long cash = 0;
            try
            {
                // long.Parse throws on text such as 12a or 1.5 and on values past long.MaxValue,
                // and every such case lands in the catch.
                cash = long.Parse(c);
            }
            catch (Exception)
            {
                this.ShowCenterAnnoucement(
                    Model.Helper.LangHelper.GetText("givecash_cash_format_fail"));
                return;
            }
            if (cash <= 0)
            {
                this.ShowCenterAnnoucement(
                    Model.Helper.LangHelper.GetText("givecash_cash_amount_not_valid"));
                return;
            }

            this.giveCash = cash;
            // Overwrites the shown profile's userName with the receiver. ConfirmExChange reads it
            // as player_to, and later profile actions use it too.
            this.userName = u1;

            var fname = string.Empty;

            //is_calling_from_friend_list = true so we use Displayname

            if (is_calling_from_friend_list || userName == ClientHelper.UserInfo.UNAME)
            {
                fname = this.Displayname;
            }
            else
            {
                // A receiver typed by hand is named by the typed user name, because no display
                // name is known for it.
                fname = this.userName;
            }
            
            // The gold or silver template is picked by isGiveCashGold; its first placeholder gets
            // the formatted amount and the second the receiver name.
            string msg = string.Format((isGiveCashGold)?LangHelper.GetText("givecashGold_confirm_popup"):LangHelper.GetText("givecashSilver_confirm_popup"), "[e6cb7a]" + MoneyHelper.FormatRelativelyWithoutUnit(this.giveCash) + "[-]",  "[e6cb7a]" + fname + "[-]");
            PopupViewScript.GetInstance().ShowFullPopup(msg, new OnButtonClick(this.ConfirmExChange)
                , null, "ok_default", "cancel_default", 1, string.Empty, -1);
        }
        
        /// <summary>
        /// Confirmation callback. It sends SendACC4 with the amount in one currency and 0L in the
        /// other, so both entries stay boxed as long. The popup starts closing at once, before any
        /// reply.
        /// </summary>
        public void ConfirmExChange()
        {
            var param = new Dictionary<string, object>();
            param.Add("player_to", userName);
            if (isGiveCashGold)
            {
                param.Add("cash_gold_send", giveCash);
                param.Add("cash_silver_send", 0L);
            }
            else
            {
                param.Add("cash_gold_send", 0L);
                param.Add("cash_silver_send", giveCash);
            }
            Controller.OnHandleEvent("SendACC4", param);
            CloseGiveCash();
        }

        private void ReceiveACC4(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd oie = new OnIEnumeratorEnd();
            ienu = IEShowGiveCash(param, oie);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, oie);
            RunViewScript(ienus1, false);
        }

        /// <summary>
        /// Transfer reply. errorcode is unboxed as short, so any other boxed type throws. A
        /// non-zero code shows the server message only. On zero the message is shown, the max and
        /// balance labels of the chosen currency take the new balance, and the footer gets both
        /// cashGold and cashSilver, so a success reply must carry both keys.
        /// </summary>
        IEnumerator IEShowGiveCash(Dictionary<string, object> param, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                string msg = (string) param["msg"];
                short error = (short) param["errorcode"];
                if (error != 0)
                {

                    PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "pupup_close", 1, string.Empty, -1);
                       
                }
                else
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "pupup_close", 1, string.Empty, -1);
                    if (isGiveCashGold)
                    {
                        this.lbl_cashMax.text = MoneyHelper.FormatRelativelyWithoutUnit((long)param["cashGold"]);
                        long money = (long)param["goldcashuser"];

                        this.lbl_Cash_Gold.text = MoneyHelper.FormatNumberAbsolute((long)param["cashGold"]);
                                              
                       
                    }
                    else
                    {
                        this.lbl_cashMax.text = MoneyHelper.FormatRelativelyWithoutUnit((long)param["cashSilver"]);
                        long money = (long)param["silvercashuser"];

                 
                        this.lbl_Cash_Silver.text = MoneyHelper.FormatNumberAbsolute((long)param["cashSilver"]);
                       
                    }

                    FooterViewScript.Instance.UpdateMoneyUser(
                        (long)param["cashGold"],
                        (long)param["cashSilver"]);
                }
                yield return null;
                end.OnEnd(this);
            }
        }

        private void PushACC4(Dictionary<string, object> param)
        {
            Debug.Log("PushACC4");
            OnIEnumeratorEnd oie = new OnIEnumeratorEnd();
            ienu = IEShowACC4Push(param, oie);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, oie);
            RunViewScript(ienus1, false);
        }

        /// <summary>
        /// Another user sent money. If GoldCashSend is 0 the silver amount is named; else if
        /// SilverCashSend is 0 the gold amount is named. With both non-zero, neither branch runs
        /// and the notice shows 0 with an empty currency word. The pushed totals replace the footer
        /// and the cached UserInfo balances.
        /// </summary>
        IEnumerator IEShowACC4Push(Dictionary<string, object> param, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                Debug.Log("IEShowACC4Push");
                long GoldCash = (long)param["GoldCash"];
                long SilverCash = (long)param["SilverCash"];
                long GoldCashSend = (long)param["GoldCashSend"];
                long SilverCashSend = (long)param["SilverCashSend"];
                long cashSend = 0;
                string strType = string.Empty;
                if (GoldCashSend == 0)
                {
                    cashSend = SilverCashSend;
                    strType = LangHelper.GetText("givecash_silver");
                }
                else if (SilverCashSend == 0)
                {
                    cashSend = GoldCashSend;
                    strType = LangHelper.GetText("givecash_gold");
                }
                NotifyView.Instance.CallNotify((string)param["username"] + " " + LangHelper.GetText("givecash_usersend") + " " + MoneyHelper.FormatRelativelyWithoutUnit(cashSend) + " " + strType, 230);
                FooterViewScript.Instance.UpdateMoneyUser(GoldCash, SilverCash);
                ClientHelper.UserInfo.CASH_GOLD = GoldCash;
                ClientHelper.UserInfo.CASH_SILVER = SilverCash;
                yield return null;
                end.OnEnd(this);
            }
        }


        
        #endregion

        #region ------ GIVE MONEY ACC4 ------



        /// <summary>
        /// Trial accounts get an alert instead. Otherwise a profile opened from the friend list
        /// prefills both receiver inputs and the popup scales up. When that tween completes, the
        /// slider is centered and silver is selected, which recalculates the limits and the
        /// suggested amount.
        /// </summary>
        public void OpenGiveCash()
        {
            if (ClientHelper.UserInfo.LOGIN_TYPE == ClientHelper.UserInfo.LoginType.TRYAL)
            {
                PopupViewScript.GetInstance()
                        .ShowAlertPopup(LangHelper.GetText("givecash_tryal"), null, "pupup_close", 1, string.Empty, -1);
            }
            else
            {
                if (is_calling_from_friend_list)
                {
                    this.ip_receiver.value = this.cache_friend_uname;
                    this.ip_retype_receiver.value = this.cache_friend_uname;
                }

                this.bg_hide.gameObject.SetActive(true);
                Tween open_popup_tween = this.Chosse_TangXu.transform.DOScale(Vector3.one, 0.2f);
                open_popup_tween.OnComplete(()=>
                {
                    this.SliderTangXu.value = 0.5f;
                    this.lbl_Cash.transform.parent.transform.parent.gameObject.SetActive(true);
                    this.ClickChooseTypeCashSilver();
                    
                });
            }
        }
        
        /// <summary>
        /// Shrinks the popup over 0.3 seconds and clears the three inputs only when it finishes, so
        /// the text stays visible during the animation.
        /// </summary>
        public void CloseGiveCash()
        {
            Tween close_popup_tween = this.Chosse_TangXu.transform.DOScale(Vector3.zero, 0.3f);
            close_popup_tween.OnComplete( () =>
            {
                this.lbl_Cash.transform.parent.transform.parent.gameObject.SetActive(false);
                this.bg_hide.gameObject.SetActive(false);
                this.ip_receiver.value = string.Empty;
                this.ip_retype_receiver.value = string.Empty;
                this.ip_give_cash.value = string.Empty;
            });
        }
        
        /// <summary>
        /// Click vào icon gold
        /// </summary>
        public void ClickChooseTypeCashGold()
        {
            // Gold limits start at a minimum of 5. The 300 cap appears only in the disabled case;
            // with enough gold, the cap becomes the whole gold balance. A balance of 120 gives a
            // range of 5 to 120, and a balance of 3 disables the controls and shows a notice.
            cashMin = 5; //Có thể thay đổi tùy theo Server
            cashMax = 300;

            if (ClientHelper.UserInfo.CASH_GOLD < cashMin)
            {
                this.lbl_Cash.transform.parent.transform.parent.GetComponent<BoxCollider>().enabled = false;
                this.lbl_Cash.transform.parent.gameObject.SetActive(false);
                this.lbl_cashMin.text = MoneyHelper.FormatRelativelyWithoutUnit(cashMin);
                this.lbl_cashMax.text = MoneyHelper.FormatRelativelyWithoutUnit(cashMax);
                this.Cash_Max = cashMax;
                this.lbl_cashMax.transform.parent.GetComponent<BoxCollider>().enabled = false;
                this.lbl_cashMin.transform.parent.GetComponent<BoxCollider>().enabled = false;
                TweenAlpha.Begin(this.btn_GiveCash.gameObject, 0, 0.5f);
                this.btn_GiveCash.GetComponent<BoxCollider>().enabled = false;
                ShowCenterAnnoucement(LangHelper.GetText("givecash_golderror"));
               
            }
            else
            {
                this.lbl_Cash.transform.parent.transform.parent.GetComponent<BoxCollider>().enabled = true;
                this.lbl_Cash.transform.parent.gameObject.SetActive(true);
                this.lbl_cashMax.transform.parent.GetComponent<BoxCollider>().enabled = true;
                this.lbl_cashMin.transform.parent.GetComponent<BoxCollider>().enabled = true;
                TweenAlpha.Begin(this.btn_GiveCash.gameObject, 0, 1);
                this.btn_GiveCash.GetComponent<BoxCollider>().enabled = true;
                cashMax = ClientHelper.UserInfo.CASH_GOLD;
                this.Cash_Max = cashMax;
                this.isGiveCashGold = true;
                this.lbl_cashMin.text = MoneyHelper.FormatRelativelyWithoutUnit(cashMin);
                this.lbl_cashMax.text = MoneyHelper.FormatRelativelyWithoutUnit(ClientHelper.UserInfo.CASH_GOLD);
                this.lbl_NoCash.text = LangHelper.GetText("givecash_instruction");
            }
            // The highlight moves to the gold icon whether or not the balance allowed gold, then
            // the suggested amount is recomputed from the slider.
            TweenAlpha.Begin(this.btn_cashGold.transform.FindChild("Gold").gameObject, 0.05f, 1);
            TweenAlpha.Begin(this.btn_cashSilver.transform.FindChild("Silver").gameObject, 0.05f, 0);
            GetCashGift();
        }

        /// <summary>
        /// Click vao icon silver
        /// </summary>
        public void ClickChooseTypeCashSilver()
        {
            // Silver limits run from 2000 to the smaller of 3,000,000 and the balance. A balance
            // of 500,000 gives 2000 to 500,000, and a balance of 1,500 disables the controls and
            // shows a notice.
            cashMin = 2000; //Có thể thay đổi tùy theo Server
            cashMax = 3000000;
            if (ClientHelper.UserInfo.CASH_SILVER < cashMin)
            {
                this.lbl_Cash.transform.parent.transform.parent.GetComponent<BoxCollider>().enabled = false;
                this.lbl_Cash.transform.parent.gameObject.SetActive(false);  
                this.lbl_cashMin.text = MoneyHelper.FormatRelativelyWithoutUnit(cashMin);
                this.lbl_cashMax.text = MoneyHelper.FormatRelativelyWithoutUnit(cashMax);
                this.Cash_Max = cashMax;
                this.lbl_cashMax.transform.parent.GetComponent<BoxCollider>().enabled = false;
                this.lbl_cashMin.transform.parent.GetComponent<BoxCollider>().enabled = false;
                TweenAlpha.Begin(this.btn_GiveCash.gameObject, 0, 0.5f);
                this.btn_GiveCash.GetComponent<BoxCollider>().enabled = false;
                ShowCenterAnnoucement(LangHelper.GetText("givecash_silvererror"));
            }
            else
            {
                this.lbl_Cash.transform.parent.transform.parent.GetComponent<BoxCollider>().enabled = true;
                this.lbl_Cash.transform.parent.gameObject.SetActive(true);
                this.lbl_cashMax.transform.parent.GetComponent<BoxCollider>().enabled = true;
                this.lbl_cashMin.transform.parent.GetComponent<BoxCollider>().enabled = true;
                TweenAlpha.Begin(this.btn_GiveCash.gameObject, 0, 1);
                this.btn_GiveCash.GetComponent<BoxCollider>().enabled = true;
                cashMax= Math.Min(cashMax, ClientHelper.UserInfo.CASH_SILVER);
                this.Cash_Max = cashMax;
                this.isGiveCashGold = false;
                this.lbl_cashMin.text = MoneyHelper.FormatRelativelyWithoutUnit(cashMin);
                this.lbl_cashMax.text = MoneyHelper.FormatRelativelyWithoutUnit(cashMax);
                this.lbl_NoCash.text = LangHelper.GetText("givecash_instruction");

            }
            TweenAlpha.Begin(this.btn_cashGold.transform.FindChild("Gold").gameObject, 0.05f, 0);
            TweenAlpha.Begin(this.btn_cashSilver.transform.FindChild("Silver").gameObject, 0.05f, 1);
            GetCashGift();
        }

        /// <summary>
        /// Lấy giá trị từ mức tặng xu
        /// </summary>
        public void GetCashGift()
        {
            // Maps the slider value from 0..1 linearly onto cashMin..Cash_Max, rounds it through
            // "{0:0}" and clamps the low end. A slider at 0.5 with silver limits 2000 and
            // 3,000,000 gives 0.5 × 2,998,000 + 2000 = 1,501,000.
            var temp = this.SliderTangXu.value;
            var giftTemp = temp * (Cash_Max - cashMin) + cashMin;
            long giftValue = long.Parse(string.Format("{0:0}", giftTemp));
            if (giftValue <= cashMin)
            {
                giftValue = cashMin;
            }
            this.giveCash = giftValue;
            this.lbl_Cash.text = MoneyHelper.FormatRelativelyWithoutUnit(this.giveCash);
        }

        /// <summary>
        /// tang tien
        /// </summary>
        public void SumCash()
        {     
            // Raises the amount by one cashMin step, capped at cashMax, and moves the slider by
            // that step as a fraction of the range. With silver limits 2000 and 3,000,000, one
            // step is 2000 / 2,998,000 ≈ 0.00067. Nothing changes once the slider reaches 1.
            if(this.SliderTangXu.value < 1)
            {
                var cashTemp = (float)((decimal)cashMin / ((decimal)(cashMax - cashMin) / 1));
                this.giveCash += cashMin;
                if (this.giveCash > cashMax)
                {
                    this.giveCash = cashMax;
                }
                this.SliderTangXu.value = this.SliderTangXu.value + cashTemp;
                this.lbl_Cash.text = MoneyHelper.FormatRelativelyWithoutUnit(this.giveCash);           
            }
        }
        
        /// <summary>
        /// giam tien
        /// </summary>
        public void SubCash()
        {
            // Lowers the amount by one cashMin step, never below cashMin, and moves the slider
            // back by the same fraction SumCash uses.
            if(this.SliderTangXu.value >= 0)
            {
                var cashTemp =  (float)((decimal)cashMin / ((decimal)(cashMax - cashMin) / 1));
                this.giveCash -= cashMin; 
                if (this.giveCash < cashMin)
                {
                    this.giveCash = cashMin;
                    this.SliderTangXu.value = this.SliderTangXu.value - cashTemp;
                }  
                if (this.giveCash >= cashMin)
                {
                    this.SliderTangXu.value = this.SliderTangXu.value - cashTemp;
                }             
                this.lbl_Cash.text = MoneyHelper.FormatRelativelyWithoutUnit(this.giveCash);
            }
        }
        
        #endregion

        #region ------ PROTOCOL:FRI ------
        /// <summary>
        /// Sends a friend request to the viewed user.
        /// </summary>
        public void Click_AddFriend()
        {
            // Requests friendship with whoever userName currently holds, which may be a receiver
            // typed in give-cash.
            var param = new Dictionary<string, object>();
            param.Add("username", userName);
            Controller.OnHandleEvent("SendFRI1", param);
        }

        /// <summary>
        /// Reply to our friend request. The errormsg entry must be a string, and it is shown as a
        /// notice.
        /// </summary>
        private void ReceiveFRI1(Dictionary<string, object> param)
        {
            string msg = (string) param["errormsg"];
            OnIEnumeratorEnd oie = new OnIEnumeratorEnd();
            ienu = IEShowNotify(msg, oie);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, oie);
            RunViewScript(ienus1, false);
        }

        private IEnumerator IEShowNotify(string msg, OnIEnumeratorEnd end)
        {
            NotifyView.Instance.CallNotify(msg, 230);

            yield return null;
            end.OnEnd(this);
        }


        /// <summary>
        /// Another user asked to be friends; both the username and fullName entries must be
        /// strings.
        /// </summary>
        private void PushFRI1(Dictionary<string, object> param)
        {
            string name = (string) param["username"];
            string fullname = (string) param["fullName"];
            OnIEnumeratorEnd oie = new OnIEnumeratorEnd();
            ienu = IEPushFRI1(name, fullname, oie);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, oie);
            RunViewScript(ienus1, false);
        }

        /// <summary>
        /// Stores the requester so the accept and decline callbacks know whom to answer. A second
        /// request arriving before the first is answered replaces it.
        /// </summary>
        IEnumerator IEPushFRI1(string name, string fullname, OnIEnumeratorEnd end)
        {
            UserAddFriend = name;
            FullUserName = fullname;
            string msg = LangHelper.GetText("profile_msgaddfriend") + " [e6cb7a]" + fullname + "[-]";
            PopupViewScript.GetInstance().ShowFullPopup(msg, new OnButtonClick(this.Click_OkAddFriend)
                , new OnButtonClick(this.Click_CancelAddFriend), "ok_default", "cancel_default", 1, string.Empty, -1);
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Accept answer: SendFRI2 with accept true for the stored requester.
        /// </summary>
        public void Click_OkAddFriend()
        {
            var param = new Dictionary<string, object>();
            param.Add("accept", true);
            param.Add("username", UserAddFriend);
            Controller.OnHandleEvent("SendFRI2", param);
        }

        /// <summary>
        /// Decline answer: the same message with accept false.
        /// </summary>
        public void Click_CancelAddFriend()
        {
            var param = new Dictionary<string, object>();
            param.Add("accept", false);
            param.Add("username", UserAddFriend);
            Controller.OnHandleEvent("SendFRI2", param);
        }
        
        private void ReceiveFRI2(Dictionary<string, object> param)
        {
            string name = (string) param["username"];
            OnIEnumeratorEnd oie = new OnIEnumeratorEnd();
            ienu = IEReceiveFRI2(name, oie);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, oie);
            RunViewScript(ienus1, false);
        }

        /// <summary>
        /// Tells the player that name accepted the friend request.
        /// </summary>
        IEnumerator IEReceiveFRI2(string name, OnIEnumeratorEnd end)
        {
            string msg = "[e6cb7a]" + name + "[-] " + LangHelper.GetText("profile_msgokaddfriend");
            PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "pupup_close", 1, string.Empty, -1);
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Asks for confirmation. Only the OK button has a callback, so cancelling sends nothing.
        /// </summary>
        public void Click_UnFriend()
        {
            string msg = LangHelper.GetText("profile_msgunfriend") + " [e6cb7a]" + userName + "[-]?";
            PopupViewScript.GetInstance().ShowFullPopup(msg, new OnButtonClick(this.Click_OkUnFriend)
                , null, "ok_default", "cancel_default", 1, string.Empty, -1);
        }

        public void Click_OkUnFriend()
        {
            var param = new Dictionary<string, object>();
            param.Add("username", userName);
            // SendFRI11 carries the current userName, which Click_GiveCash may have replaced.
            Controller.OnHandleEvent("SendFRI11", param);
        }

        /// <summary>
        /// is_show_add_fr must be a boxed bool, or the cast throws.
        /// </summary>
        private void ShowVisibleAddFriendButton(Dictionary<string, object> param)
        {
            bool is_show_add_fr = (bool) param["is_show_add_fr"];
            OnIEnumeratorEnd oie = new OnIEnumeratorEnd();
            ienu = ShowVisibleAddFriendButton(is_show_add_fr, oie);
            IEnumeratorS ienus1 = new IEnumeratorS(ienu, oie);
            RunViewScript(ienus1, false);
        }

        /// <summary>
        /// Shows exactly one of the add-friend and unfriend buttons.
        /// </summary>
        IEnumerator ShowVisibleAddFriendButton(bool is_show_add_fr, OnIEnumeratorEnd onend)
        {
            if (is_show_add_fr)
            {
                obj_AddFriendUser.SetActive(true);
                obj_UnFriendUser.SetActive(false);
            }
            else
            {
                obj_AddFriendUser.SetActive(false);
                obj_UnFriendUser.SetActive(true);
            }
            yield return null;
            onend.OnEnd(this);
        }

        #endregion

        #region ------ ĐỔI AVATAR DEFAULT  ------

        /// <summary>
        /// Marks the next avatar as built-in, closes the image chooser, clears all highlights and
        /// opens the tile popup. Clicks stay blocked until the open animation finishes. Then the
        /// tile index saved for this user in PlayerPrefs, 0 when none, is highlighted. The user
        /// name is read before the animation, so the callback uses the user at open time.
        /// </summary>
        public void OpenChangeAvatarDefault()
        {
            isClickAvatar = false;
            isAvatarDefault = true;
            CloseChooseImage();
            bg_HideChangeAvatar.gameObject.SetActive(true);
            var Uname = ClientHelper.UserInfo.UNAME;
            SetAvatarDefault();
            DialogHelper.PopupEffect(ObjChangeAvatar, Vector3.one, false, () => { 
                int GetLstImg = PlayerPrefs.GetInt(Uname, 0);
                LstObj_Avatar[GetLstImg].transform.FindChild("Sprite").gameObject.SetActive(true);
                isClickAvatar = true;
            }, 0.3f);
        }

        /// <summary>
        /// Shrinks the popup and, when done, hides its background, scrolls the list back and clears
        /// the highlights; getLstImage keeps the last pick.
        /// </summary>
        public void CloseChangeAvatarDefault()
        {
            DialogHelper.PopupEffect(ObjChangeAvatar, Vector3.zero, true,() =>
            {
                bg_HideChangeAvatar.gameObject.SetActive(false);
                LstObj_Avatar[0].transform.parent.GetComponent<UIScrollView>().ResetPosition();
                SetAvatarDefault();
            }, 0.3f);

        }

        /// <summary>
        /// Highlights the clicked tile, clears every other tile and stores the index. A sender not
        /// in the list clears all highlights and leaves getLstImage unchanged.
        /// </summary>
        public void Click_ChooseAvatar(GameObject sender)
        {
            if (isClickAvatar)
            {
                for (var i = 0; i < LstObj_Avatar.Count; i++)
                {
                    if (LstObj_Avatar[i] == sender)
                    {
                        getLstImage = i;
                        sender.transform.FindChild("Sprite").gameObject.SetActive(true);
                    }
                    else
                    {
                        LstObj_Avatar[i].transform.FindChild("Sprite").gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Turns off the child named Sprite, the highlight marker, on every tile.
        /// </summary>
        private void SetAvatarDefault()
        {
            for (var i = 0; i < LstObj_Avatar.Count; i++)
            {
                LstObj_Avatar[i].transform.FindChild("Sprite").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Applies the highlighted built-in avatar. Its UITexture texture goes through
        /// textureLoaded, the same path a photo takes, while the popup closes. isAvatarDefault was
        /// set when the popup opened, so ChangeAvatar saves getLstImage.
        /// </summary>
        public void ClickChangeAvatar()
        {
            CloseChangeAvatarDefault();
            var downloadedImage = LstObj_Avatar[getLstImage].GetComponent<UITexture>().mainTexture as Texture2D;
            textureLoaded(downloadedImage);
        }

        #endregion

       

        /// <summary>
        /// Opens a reply to the shown user. userName comes from the last OpenProfile or
        /// Click_GiveCash, and Displayname from the last OpenProfile.
        /// </summary>
        public void Click_SendMail()
        {  
            ReplyInitializer.Instance.CallOpenReplyInbox(userName, Displayname);
        }
    }
}
