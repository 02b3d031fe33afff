using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using Model.Helper;
using Model.Object;
using UnityEngine;
using System;

namespace View
{
    public class SettingView : ViewScript
    {
        public static SettingView Instance;

        public UIWidget SettingScene;
        public UISprite BlockSpam;
        public GameObject LoadingEffect;

        public UIInput InputOldPass;
        public UIInput InputNewPass;
        public UIInput InputRetypePass;
        public UIInput InputName;
        public UIInput InputPhone;
        public UIInput InputMail;
        private List<UIInput> ListInputInfor;
        private List<UIInput> ListInputPass;
        public UIScrollView ScrollviewPopup;
        public List<GameObject> ListPopup = new List<GameObject>();

        public GameObject BtnExit;
        public GameObject BtnBack;
        public GameObject BtnLanguage;
        public UILabel HeaderText;

        public GameObject BtnChangePass;
        public GameObject BtnChangeInfo;
        public GameObject BtnRegister;

        public GameObject ChangePassSubmit;
        public GameObject ChangeInfoSubmit;

        public UIWidget MainSettingTab;
        public UIWidget ChangePassTab;
        public UIWidget ChangeInfoTab;

        public UIPanel PanelNotice;
        public UIWidget ButtonContainer;

        [HideInInspector]
		public UIWidget CurrentTab;

        private string currentName;
        private string currentPhone;
        private string currentMail;

        #region Moving

        private Vector3 startFloatPos = new Vector3(0, 700, 0);
        private float MOVE_DURATION = 0.3f;
        #endregion

        private bool isSelectTab;
        private int oldPos;
        #region CALL EXTERNAL FUNCTION
        private bool callChangeInfor_external;
        #endregion

        void Awake()
        {
            Instance = this;
            Controller = new Controller.SettingViewController();

            Controller.StartController(this);

            RegisterUpdater(this.GetUpdateResponse); 
            RegisterUpdater(this.GetQueryResponse);
            RegisterUpdater(this.ChangeLanguageHeaderText);

            PanelNotice.gameObject.SetActive(true);
            PanelNotice.alpha = 0;

            MainSettingTab.gameObject.SetActive(true);
            ChangePassTab.gameObject.SetActive(true);
            ChangeInfoTab.gameObject.SetActive(true);

            MainSettingTab.alpha = 1;
            ChangePassTab.alpha = 0;
            ChangeInfoTab.alpha = 0;

            ListInputInfor = new List<UIInput> ();
            ListInputInfor.Add(InputName);
            ListInputInfor.Add(InputPhone);
            ListInputInfor.Add(InputMail);


            ListInputPass = new List<UIInput>();
            ListInputPass.Add(InputOldPass);
            ListInputPass.Add(InputNewPass);
            ListInputPass.Add(InputRetypePass);

            #region COMMON

            for (int i = 0; i < ListPopup.Count; i++)
                UIEventListener.Get(ListPopup[i].transform.FindChild("BtnSwitch").gameObject).onClick += SwitchClick;
            
            UIEventListener.Get(BtnExit).onClick += BtnExitClick;
            UIEventListener.Get(BtnBack).onClick += BtnBackClick;

            UIEventListener.Get(BtnRegister).onClick += BtnRegisterClick;
            UIEventListener.Get(BtnChangePass).onClick += BtnChangePassClick;
            UIEventListener.Get(BtnChangeInfo).onClick += BtnChangeInfoClick;

            UIEventListener.Get(ChangePassSubmit).onClick += ChangePassSubmitClick;
            UIEventListener.Get(ChangeInfoSubmit).onClick += ChangeInfoSubmitClick;
            #endregion
        }

        void Start()
        {
            SettingScene.alpha = 0;

            oldPos = Screen.width;
            CurrentTab = MainSettingTab;
            HeaderText.text = LangHelper.GetText("setting_main_title");

            Modify_ButtonContainer();
        }

        #region IMPLEMENT
        /// <summary>
        /// Show or hide some buttons depend on account type (normal, trial or facebook).
        /// </summary>
        public void Modify_ButtonContainer()
        {
            if (ClientHelper.UserInfo.LOGIN_TYPE == ClientHelper.UserInfo.LoginType.NORMAL)
            {
                BtnChangePass.SetActive(true);
                BtnChangeInfo.SetActive(true);
                BtnRegister.SetActive(false);
                ButtonContainer.height = 210;
                BtnChangeInfo.transform.localPosition = new Vector3(
                   BtnChangeInfo.transform.localPosition.x, -150, 0);
            }
            else if (ClientHelper.UserInfo.LOGIN_TYPE == ClientHelper.UserInfo.LoginType.TRYAL)
            {
                BtnChangePass.SetActive(false);
                BtnChangeInfo.SetActive(false);
                BtnRegister.SetActive(true);
                ButtonContainer.height = 105;
                BtnChangeInfo.transform.localPosition = new Vector3(
                   BtnChangeInfo.transform.localPosition.x, -150, 0);
            }
            else if (ClientHelper.UserInfo.LOGIN_TYPE == ClientHelper.UserInfo.LoginType.FACEBOOK)
            {
                BtnChangePass.SetActive(false);
                BtnChangeInfo.SetActive(true);
                BtnRegister.SetActive(false);
                ButtonContainer.height = 105;
                BtnChangeInfo.transform.localPosition = new Vector3(
                  BtnChangeInfo.transform.localPosition.x, -54, 0);
            }

            Restore_SettingSwitch();
        }

        /// <summary>
        /// Every time open setting scene, system must restore switches by system settings 
        /// (setting save on desktop computer or mobile device).
        /// </summary>
        public void Restore_SettingSwitch()
        {
            
            RunSettingOption(ListPopup[0].transform.FindChild("BtnSwitch").gameObject,
                SettingHelper.Instance.RECEIVE_MAIL);
            RunSettingOption(ListPopup[1].transform.FindChild("BtnSwitch").gameObject,
                SettingHelper.Vibration.ENABLE);
            RunSettingOption(ListPopup[2].transform.FindChild("BtnSwitch").gameObject,
                SettingHelper.Sound.ENABLE_BGSOUND);
            RunSettingOption(ListPopup[3].transform.FindChild("BtnSwitch").gameObject,
                SettingHelper.Sound.ENABLE);
            RunSettingOption(ListPopup[4].transform.FindChild("BtnSwitch").gameObject,
                SettingHelper.Instance.INVITE_PLAY);
            RunSettingOption(ListPopup[5].transform.FindChild("BtnSwitch").gameObject,
                SettingHelper.Instance.NOTIFICATION);

        }

        #endregion

        #region From Server
        public void GetUpdateResponse(Dictionary<string, object> data)
        {
            string msg = (string)data["message"];
            short code = (short)data["code"];

            OnIEnumeratorEnd on = new OnIEnumeratorEnd();
            IEnumeratorS e = new IEnumeratorS(SendUpdateToMainThread(msg, code, on), on);
            base.RunViewScript(e);
        }

        private IEnumerator SendUpdateToMainThread(string msg, short code, OnIEnumeratorEnd onend)
        {
            OpenNotice(msg);
            LoadingEffect.SetActive(false);
            
            if (code == 0)
            {
                if (callChangeInfor_external)
                {
                    yield return new WaitForSeconds(1.5f);
                    BtnExitClick(BtnExit);
                }
                else
                {
                    StartCoroutine(Switch_MainTab(MainSettingTab));
                    BtnBackClick(BtnBack);
                }
            }
            else
            {
                // reset some info
                if(CurrentTab == ChangeInfoTab)
                {
                    Reset_OldInformation();
                }

                if(CurrentTab == ChangePassTab)
                {
                    Reset_OldPassword();
                }
            }

            yield return new WaitForSeconds(1.5f);
            BlockSpam.gameObject.SetActive(false);

            yield return null;
            onend.OnEnd(this);
        }

        public void GetQueryResponse(Dictionary<string, object> data)
        {
            short code = (short)data["code"];

            if (code == 0)
            {
                currentName = (string)data["fullname"];
                currentPhone = (string)data["phone"];
                currentMail = (string)data["email"];
            }

            OnIEnumeratorEnd on = new OnIEnumeratorEnd();
            IEnumeratorS e = new IEnumeratorS(SendQueryToMainThread(currentName, currentPhone,
                currentMail, on), on);
            base.RunViewScript(e);
        }

        private IEnumerator SendQueryToMainThread(string name, string phone, string mail, OnIEnumeratorEnd onend)
        {
            InputName.value = string.IsNullOrEmpty(name) ? ClientHelper.UserInfo.UNAME : name;
            InputPhone.value = phone;
            InputMail.value = mail;

            yield return new WaitForSeconds(0.1f);

            LoadingEffect.SetActive(false);
            CheckFocus(string.IsNullOrEmpty(name) ? null : InputName);

            yield return null;
            onend.OnEnd(this);
        }
        
        #endregion

        #region UI CLICK

        public void ChangePassSubmitClick(GameObject sender)
        {
            #region Variables

            // get value
            string OldPass = InputOldPass.value;
            string NewPass = InputNewPass.value;
            string RetypePass = InputRetypePass.value;

            #endregion

            #region Check

            if (String.IsNullOrEmpty(OldPass))
            {
                OpenNotice(LangHelper.GetText("setting_oldpassnull"), InputOldPass);
                return;
            }

            if (String.IsNullOrEmpty(NewPass))
            {
                OpenNotice(LangHelper.GetText("setting_newpassnull"), InputNewPass);
                return;
            }

            if (String.IsNullOrEmpty(RetypePass))
            {
                OpenNotice(LangHelper.GetText("setting_renewpassnull"), InputRetypePass);
                return;
            }

            string password = ClientHelper.UserInfo.PASSWORD;

            if (OldPass != password)
            {
                OpenNotice(LangHelper.GetText("setting_oldpasserr"), InputOldPass);
                Reset_OldPassword(true, false, false);

                return;
            }

            if (NewPass != RetypePass)
            {
                OpenNotice(LangHelper.GetText("setting_passdifferent"), InputRetypePass);
                Reset_OldPassword(false, true, true);
                return;
            }

            if (NewPass == password)
            {
                OpenNotice(LangHelper.GetText("setting_identicalpassword"), InputNewPass);
                return;
            }

            if (NewPass.Length < 6 || NewPass.Length > 20)
            {
                OpenNotice(LangHelper.GetText("setting_longpass"), InputNewPass);
                Reset_OldPassword(false, true, true);

                return;
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(NewPass, @"^([a-zA-Z0-9_.]+)$"))
            {
                OpenNotice(LangHelper.GetText("setting_passfail"), InputNewPass);
                Reset_OldPassword(false, true, true);
                return;
            }

            #endregion

            #region Send

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("oldPass", OldPass);
            param.Add("newPass", NewPass);

            LoadingEffect.SetActive(true);
            BlockSpam.gameObject.SetActive(true);
            Controller.OnHandleEvent("ACC2ChangePass_Request", param);

            #endregion
        }

        public void ChangeInfoSubmitClick(GameObject sender)
        {
            #region Variables

            // get value
            string Name = InputName.value.Trim();
            string Phone = InputPhone.value.Trim();
            string Mail = InputMail.value.Trim();

            #endregion

            #region Check

            if (String.IsNullOrEmpty(Name) || Name.Length < 2 || Name.Length > 20)
            {
                OpenNotice(LangHelper.GetText("setting_tab_changeinfo_displayname_longerr"), InputName);
                return;
            }
            
            if (String.IsNullOrEmpty(Phone))
            {
                OpenNotice(LangHelper.GetText("setting_phonenull"), InputPhone);
                return;
            }

            if(!System.Text.RegularExpressions.Regex.IsMatch(Phone, @"^([+]|\d){1}([0-9]{8,12})$"))
            {
                OpenNotice(LangHelper.GetText("setting_phoneerr"), InputPhone);
                Reset_OldInformation(false, true, false);
                return;
            }

            if (String.IsNullOrEmpty(Mail))
            {
                OpenNotice(LangHelper.GetText("setting_emailnull"), InputMail);
                return;
            } else if (Mail.Length < 4 || Mail.Length > 40) {
                OpenNotice(LangHelper.GetText("setting_tab_changeinfo_email_longerr"), InputMail);
                return;
            }

            if(!System.Text.RegularExpressions.Regex.IsMatch(Mail, @"^([a-zA-Z0-9_\-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([a-zA-Z0-9\-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$"))
            {
                OpenNotice(LangHelper.GetText("setting_tab_changeinfo_email_formaterr"), InputMail);
                Reset_OldInformation(false, false);
                return;
            }

            #endregion

            #region Send

            // not to send same param
            if (Name == currentName)
                Name = string.Empty;

            if (Phone == currentPhone)
                Phone = string.Empty;

            if (Mail == currentMail)
                Mail = string.Empty;

            // init request
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("newName", Name);
            param.Add("newPhone", Phone);
            param.Add("newMail", Mail);

            LoadingEffect.SetActive(true);
            BlockSpam.gameObject.SetActive(true);
            Controller.OnHandleEvent("ACC1ChangeInfo_Request", param);

            #endregion
        }

        public void Reset_OldInformation(bool rsName = true, bool rsPhone = true, bool rsMail = true)
        {
            if(rsName)
            {
                InputName.value = currentName;
            }

            if(rsPhone)
            {
                InputPhone.value = currentPhone;
            }
                
            if(rsMail)
            {
                InputMail.value = currentMail;
            }
                
        }

        public void Reset_OldPassword(bool rsOldPass = true, bool rsNewPass = true, bool rsRetype = true)
        {
            if (rsOldPass)
            {
                InputOldPass.value = string.Empty;
            }

            if (rsNewPass)
            {
                InputNewPass.value = string.Empty;
            }


            if (rsRetype)
            {
                InputRetypePass.value = string.Empty;
            }
                
        }

        public void BtnExitClick(GameObject sender)
        {
            SettingScene.transform.DOLocalMoveY(startFloatPos.y, MOVE_DURATION)
                .OnComplete(()=> 
                {
                    SettingScene.alpha = 0;
                });

            if (callChangeInfor_external)
                CloseChangeInfor_External();
            else
            {
                isSelectTab = false;
                ScrollviewPopup.ResetPosition();
            }
        }

        public void BtnBackClick(GameObject sender)
        {
            isSelectTab = false;
            ScrollviewPopup.ResetPosition();
           

            StartCoroutine(Switch_MainTab(MainSettingTab));
        }

        public void BtnRegisterClick(GameObject sender)
        {
            DataDispatchHelper.SetData(DataDispatchHelper.TRIAL_REGISTER, true);
            DropdownMenuView.Instance.OKButtonClick();
        }

        public void SwitchClick(GameObject sender)
        {
            for (int i = 0; i < ListPopup.Count; i++)
            {
                if (ListPopup[i].transform.FindChild("BtnSwitch").gameObject == sender)
                {
                    string name = sender.transform.parent.FindChild("Text").GetComponent<UILabel>().text;
                    string spriteName = sender.GetComponent<UISprite>().spriteName;
                    if (spriteName == "on")
                    {
                        RunSettingOption(sender, false);
                    }
                    else
                    {
                        RunSettingOption(sender, true);
                    }
                    SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
                    break;
                }
            }
        }

        public void RunSettingOption(GameObject sender, bool option)
        {

            for (int i = 0; i < ListPopup.Count; i++)
            {
                if (ListPopup[i].transform.FindChild("BtnSwitch").gameObject == sender)
                {
                    sender.GetComponent<UISprite>().spriteName = option ? "on" : "off";
                    switch (i)
                    {
                        case 0:
                            SettingHelper.Instance.RECEIVE_MAIL = option;
                            break;
                        case 1:
                            SettingHelper.Vibration.ENABLE = option;
                            break;
                        case 2:
                            SettingHelper.Sound.ENABLE_BGSOUND = option;
                            break;
                        case 3:
                            SettingHelper.Sound.ENABLE = option;
                            SettingHelper.Sound.ENABLE_BGSOUND = option &&
                                ListPopup[2].transform.FindChild("BtnSwitch").GetComponent<UISprite>().spriteName == "on";
                            break;
                        case 4:
                            SettingHelper.Instance.INVITE_PLAY = option;
                            break;
                        case 5:
                            SettingHelper.Instance.NOTIFICATION = option;
                            break;
                    }
                    break;
                }
            }
        }

        public void BtnChangePassClick(GameObject sender)
        {
            
            if(!isSelectTab)
            {
                isSelectTab = true;
                StartCoroutine(Switch_SettingTab(ChangePassTab,
                    LangHelper.GetText("setting_tab_changepass_title")));
            }
        }

        public void BtnChangeInfoClick(GameObject sender)
        {
            if (!isSelectTab)
            {
                isSelectTab = true;
                LoadingEffect.SetActive(true);

                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("username", ClientHelper.UserInfo.UNAME);
                Controller.OnHandleEvent("ACC0GetUserInfo_Request", data);

                StartCoroutine(Switch_SettingTab(ChangeInfoTab,
                    LangHelper.GetText("setting_tab_changeinfo_title")));
            }
            
        }

        public void InputOnSubmit(UIInput current)
        {
            CheckFocus(current);
        }

        #endregion

        #region Animation UI HELPER

        public IEnumerator Switch_MainTab(UIWidget MainTab)
        {
            BtnBack.SetActive(false);
            yield return new WaitForSeconds(0.05f);
            
            TweenPosition.Begin(HeaderText.gameObject, 0.3f, new Vector3(-oldPos, HeaderText.transform.localPosition.y, 0));
            HeaderText.alpha = 0;

            if (CurrentTab == ChangeInfoTab)
            {
                foreach (Transform item in ChangeInfoTab.transform)
                {
                    TweenPosition.Begin(item.gameObject, 0.3f, new Vector3(-oldPos, item.localPosition.y, 0));
                    yield return new WaitForSeconds(0.05f);
                }

                ChangeInfoTab.alpha = 0;
            }
            else if (CurrentTab == ChangePassTab)
            {
                foreach (Transform item in ChangePassTab.transform)
                {
                    TweenPosition.Begin(item.gameObject, 0.3f, new Vector3(-oldPos, item.localPosition.y, 0));
                    yield return new WaitForSeconds(0.05f);
                }

                ChangePassTab.alpha = 0;
            }

            

            yield return new WaitForSeconds(0.2f);

            HeaderText.transform.localPosition = new Vector3(0, HeaderText.transform.localPosition.y, 0);
            HeaderText.text = LangHelper.GetText("setting_main_title");
            TweenAlpha.Begin(HeaderText.gameObject, 0.2f, 1);
            TweenAlpha.Begin(MainTab.gameObject, 0.6f, 1);

            CurrentTab = MainTab;
            BtnExit.SetActive(true);
            BtnLanguage.SetActive(true);

            LoadingEffect.SetActive(false);
            InputOldPass.value = string.Empty;
            InputNewPass.value = string.Empty;
            InputRetypePass.value = string.Empty;
            InputName.value = string.Empty;
            InputPhone.value = string.Empty;
            InputMail.value = string.Empty;
        }

        private IEnumerator Switch_SettingTab(UIWidget NextTab, string headerText)
        {
            BtnLanguage.SetActive(false);
            if (!callChangeInfor_external)
                BtnExit.SetActive(false);


            TweenAlpha.Begin(MainSettingTab.gameObject, 0.2f, 0);

            yield return new WaitForSeconds(0.2f);

            HeaderText.text = headerText;
            TweenAlpha.Begin(NextTab.gameObject, 0.6f, 1);
            
            HeaderText.transform.localPosition = new Vector3(oldPos, HeaderText.transform.localPosition.y, 0);

            foreach (Transform item in NextTab.transform)
            {
                item.localPosition = new Vector3(oldPos, item.localPosition.y, 0);
            }

            yield return new WaitForSeconds(0.05f);

            TweenPosition.Begin(HeaderText.gameObject, 0.3f, new Vector3(0, HeaderText.transform.localPosition.y, 0));

            foreach (Transform item in NextTab.transform)
            {
                TweenPosition.Begin(item.gameObject, 0.3f, new Vector3(0, item.localPosition.y, 0));
                yield return new WaitForSeconds(0.05f);
            }

            
            CurrentTab = NextTab;
            if (callChangeInfor_external)
                BtnBack.SetActive(false);
            else
                BtnBack.SetActive(true);

            if(CurrentTab == ChangePassTab)
            {
                CheckFocus();
            }
        }

        private void CheckFocus(UIInput tmpCurrentField = null)
        {
            int currentpos = -1; 

#if UNITY_ANDROID || UNITY_IPHONE

#else
            if (CurrentTab == ChangePassTab)
            {
                if(tmpCurrentField != null)
                {
                    for (int i = 0; i < ListInputPass.Count; i++)
                        if (ListInputPass[i] == tmpCurrentField)
                            currentpos = i;
                }

                for (int i = 0; i < ListInputPass.Count; i++)
                {
                    if(i > currentpos)
                    {
                        if(ListInputPass[i] != null && ListInputPass[i].value.Length <= 0)
                        {
                            ListInputPass[i].isSelected = true;
                            break;
                        }
                    }
                }
            }
            else if (CurrentTab == ChangeInfoTab)
            {
                if (tmpCurrentField != null)
                {
                    for (int i = 0; i < ListInputInfor.Count; i++)
                        if (ListInputInfor[i] == tmpCurrentField)
                            currentpos = i;
                }

                for (int i = 0; i < ListInputInfor.Count; i++)
                {
                    if (i > currentpos)
                    {
                        if (ListInputInfor[i] != null && ListInputInfor[i].value.Length <= 0)
                        {
                            ListInputInfor[i].isSelected = true;
                            break;
                        }
                    }
                }
            }
#endif
        }

        public void OpenNotice(string str, UIInput input = null)
        {
            if(input != null)
            {
                Transform t = input.transform.parent;
                StartCoroutine(ShowPanelNotice(str, Mathf.RoundToInt(t.localPosition.y - t.GetComponent<UIWidget>().height + 3)));
            }
            else
            {
                StartCoroutine(ShowPanelNotice(str));
            }            
        }

        private IEnumerator ShowPanelNotice(string content, int pos = 0)
        {
            GameObject label = PanelNotice.transform.GetChild(0).gameObject;

            if (label != null)
            {
                PanelNotice.transform.localPosition = new Vector3(0, pos, 0);
                label.GetComponent<UILabel>().text = content;
                TweenAlpha.Begin(PanelNotice.gameObject, 0.15f, 1);

                yield return new WaitForSeconds(2);

                TweenAlpha.Begin(PanelNotice.gameObject, 0.15f, 0);
            }
        }

        #endregion

        #region Call external

        public void OpenChangeInfor_External()
        {
            callChangeInfor_external = true;
            DropdownMenuView.Instance.SettingItemClick();
            BtnChangeInfoClick(BtnChangeInfo);

            BtnExit.SetActive(true);
        }

        public void CloseChangeInfor_External()
        {
            callChangeInfor_external = false;
            BtnBackClick(BtnBack);
        }

        #endregion

        public void ChangeLanguageHeaderText(Dictionary<string, object> data)
        {
            HeaderText.text = LangHelper.GetText("setting_main_title");
            InboxViewScript.Instance.ClearCacheInbox();
            if (ExChangeIntialize.Instance.ExChange != null)
            {
                ExChangeViewScript.Instance.ClearCacheExChange();
            }

            if(Application.loadedLevelName == "MainGame")
            {
                if (ClientHelper.UserInfo.FROMLOGIN)
                {
                    LobbyViewScript.Instance.SendCMN3WhenChangeLanguage();
                }
                else if (ClientHelper.UserInfo.FROMLOBBY_FEW)
                {
                    LobbyViewScript.Instance.SendSBI0WhenChangeLanguage();
                }
            }
        }
    }
}
