/*
 * Runs the start screen as a small state machine over HomeState. Button handlers check the form
 * input and pass named requests with parameter dictionaries to a HomeController. Server results
 * come back through handlers registered in Awake, and each one wraps its UI work in an IEnumerator
 * that it hands to RunViewScript. isClickable is cleared whenever the state changes and is set
 * again from tween completion callbacks, so most buttons are ignored while panels slide. Once
 * isLoggedIn is set, leaving the current state fades the home buttons out and loads the MainGame
 * scene.
 */
using System;
using Model.Helper;
using Model.Object;
using System.Collections;
using Network;
using View;
using UnityEngine;
using Controller;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;

namespace View
{
    public class HomeScript : SceneScript
    {
        private const string TAG = "HOME_ANIM_SCRIPT";

        public static HomeScript Instance;

        /// <summary>
        /// Every slide and fade lasts TRASITION_TIME seconds. DELAY_TIME, FADEOUT_DELAY_TIME and
        /// the literal .15f, .2f and .3f delays stagger items so they move one after another rather
        /// than together.
        /// </summary>
        private const float TRASITION_TIME = 0.3f;
        private const float DELAY_TIME = 0.1f;
        private const float FADEOUT_DELAY_TIME = 0.05f;
        private const float FADEIN_TIME = 0.3f;

        /// <summary>
        /// Starts as HOME, the enum's first value. ChangeState passes the old value to ExitState
        /// before overwriting it.
        /// </summary>
        private HomeState curState;
        /// <summary>
        /// Most public button handlers check this flag first. ChangeState clears it, and tween
        /// callbacks, HideLoading, UnlockClick or EnterState(LOGIN_TRIAL) set it again.
        /// </summary>
        private bool isClickable;

        /// <summary>
        /// Read from HomeBackGround in SetSize. They place MarkLeft and MarkRight at the screen
        /// edges and set how far above the screen the panels start.
        /// </summary>
        private int bgW;
        private int bgH;

        /// <summary>
        /// Heights of the login and register backgrounds. They set each panel's hidden start height
        /// and its texture crop.
        /// </summary>
        private int bgLoginH;
        private int bgRegH;

        /// <summary>
        /// Local positions that hold each panel fully above the visible area. ExitState slides
        /// panels back to this y, and EnterState slides them down from it to y 0.
        /// </summary>
        private Vector3 startLoginLP;
        private Vector3 startRegLP;


        /// <summary>
        /// Credentials returned by a successful registration. OnRegSuccessClick uses them to send a
        /// login request once the success popup is clicked.
        /// </summary>
        private string CacheUname;
        private string CachePass;

        public SimpleLoadingPopupScript loading;
        public ReconnectScript reconnect;
        /// <summary>
        /// Set only by OnLoginSuccessful. Afterwards, leaving any non-HOME state goes to the lobby
        /// instead of re-enabling buttons, and Escape on HOME no longer offers to quit.
        /// </summary>
        private bool isLoggedIn;
        /// <summary>
        /// True from a register submit until OnLoginRegisterFail runs while in REGISTER. While it
        /// is true, Escape cannot close the register panel.
        /// </summary>
        private bool isRegistering;

        /// <summary>
        /// /////////////////////////////////Home
        /// </summary>
        [Header("Home Fields")]
        public UITexture HomeBackGround;
        public GameObject BlockInput;
        public UIWidget HomeTop;
        public UIWidget HomeMiddle;
        public UIWidget HomeBottom;
        public GameObject ContainerHomeFull;
        public GameObject ContainerHomeLess;
        public GameObject MarkLeft;
        public GameObject MarkRight;
        public UITexture GirlLogo;
        public UITexture TableLogo;
        public GameObject BtnHomeFB;
        public GameObject BtnHomeLogin;
        public GameObject BtnHomeTrial;
        public GameObject BtnHomeReg;
        public GameObject BtnHomeFBLess;
        public GameObject BtnHomeTrialLess;

        /// <summary>
        /// /////////////////////////////////Login
        /// </summary>
        [Header("Login Fields")]
        public UIWidget ContainerLogin;
        public UITexture LoginBackground;
        public GameObject ContainerButtonsLogin;
        public UISprite LoginUsername;
        public InputLabelClickListener LoginUsernameLbl;
        public UISprite LoginPass;
        public InputLabelClickListener LoginPassLbl;
        public GameObject BtnLogin;

        /// <summary>
        /// /////////////////////////////////Register
        /// </summary>
        [Header("REGISTER Fields")]
        public UIWidget ContainerReg;
        public UITexture RegBackground;
        public GameObject ContainerButtonsReg;
        public UISprite RegisterUsername;
        public InputLabelClickListener RegisterUsernameLbl;
        public UISprite RegisterPass;
        public InputLabelClickListener RegisterPassLbl;
        public UISprite RegisterRepass;
        public InputLabelClickListener RegisterRepassLbl;
        public InputLabelClickListener RegisterCapchaLbl;
        public CapchaScript CapchaController;
        public GameObject CaptchaSet;
        public GameObject PasswordSet;
        public GameObject BtnReg;

        private bool isShowingCapchaInput;

        /// <summary>
        /// HOME is the default value, so a fresh script starts on the home buttons. LOGIN_FB and
        /// LOGIN_TRIAL have no panel of their own and only gate input while their requests run.
        /// </summary>
        public enum HomeState
        {
            HOME,
            LOGIN,
            LOGIN_FB,
            LOGIN_TRIAL,
            REGISTER
        }

        /// <summary>
        /// Sets Instance so other code can reach the live screen. Each handler method is passed to
        /// RegisterUpdater as a UIUpdateEvent, and then the base reconnect handlers are registered.
        /// These handlers are how controller results reach this view.
        /// </summary>
        void Awake()
        {
            Instance = this;
            isClickable = true;
            RegisterUpdater(new UIUpdateEvent(CloseLoadingMessage));
            RegisterUpdater(new UIUpdateEvent(OpenLoadingMessage));
            RegisterUpdater(new UIUpdateEvent(UnlockClick));
            RegisterUpdater(new UIUpdateEvent(OnLoginSuccessful));
            RegisterUpdater(new UIUpdateEvent(OnLoginRegisterFail));
            RegisterUpdater(new UIUpdateEvent(OnLoginFBFail));
            RegisterUpdater(new UIUpdateEvent(OnRegisterSuccessful));
            RegisterUpdater(new UIUpdateEvent(ResetCaptcha));
            RegisterUpdater(new UIUpdateEvent(OnChangeLanguage));
            RegisterUpdater(new UIUpdateEvent(LogToPhoneUpdater));

            RegisterReconnectUpdater();
        }

        /// <summary>
        /// Scratch fields shared by every handler wrapper. Each handler overwrites them right
        /// before calling RunViewScript, so they only ever hold the most recently queued coroutine.
        /// </summary>
        private IEnumerator ienu;
        private IEnumeratorS ienus;
        // Use this for initialization

        void Start()
        {
            // The controller is created here, not in Awake. Any OnHandleEvent call made before
            // Start has run would find Controller unset.
            Controller = new HomeController();
            Controller.StartController(this);
            SetAppFunc();
            // Pressing submit in one field moves focus to the next field if that field is still
            // empty: login username to password, and register username, password, repeat password,
            // captcha.
            LoginUsernameLbl.SetCallBack(LoginUNameSubmit);
            RegisterUsernameLbl.SetCallBack(RegUNameSubmit);
            RegisterPassLbl.SetCallBack(RegPassSubmit);
            RegisterRepassLbl.SetCallBack(RegRePassSubmit);
            RegisterCapchaLbl.SetCallBack(RegCaptchaSubmit);
            StartCoroutine(SetSize());
        }

        private void SetAppFunc()
        {
        }

        /// <summary>
        /// Allows only ASCII letters, digits, dot and underscore, for example "ab.c_1" passes and
        /// "ab-c" fails. The * would also match an empty string, but both forms check for empty
        /// text before running these patterns.
        /// </summary>
        Regex regexUname = new Regex("^[a-zA-Z0-9._]*$");
        Regex regexPass = new Regex("^[a-zA-Z0-9._]*$");
        /// <summary>
        /// Chooses between the four-button home layout (ContainerHomeFull) and the two-button
        /// layout (ContainerHomeLess) in FadeIn and FadeOutToLobby.
        /// </summary>
        bool isFullFunc = true;

        private IEnumerator SetSize()
        {
            // Waits one frame before applying the localized placeholders and reading widget sizes.
            yield return null;
            LoginUsernameLbl.defaultText = LangHelper.GetText("login_username");
            LoginUsernameLbl.SetDefaultText();
            LoginPassLbl.defaultText = LangHelper.GetText("login_password");
            LoginPassLbl.SetDefaultText();
            RegisterUsernameLbl.defaultText = LangHelper.GetText("register_username");
            RegisterUsernameLbl.SetDefaultText();
            RegisterPassLbl.defaultText = LangHelper.GetText("register_password");
            RegisterPassLbl.SetDefaultText();
            RegisterRepassLbl.defaultText = LangHelper.GetText("register_repassword");
            RegisterRepassLbl.SetDefaultText();
            RegisterCapchaLbl.defaultText = LangHelper.GetText("register_capcha");
            RegisterCapchaLbl.SetDefaultText();
            


            bgW = HomeBackGround.width;
            bgH = HomeBackGround.height;

            bgLoginH = LoginBackground.height;
            Rect tempR = LoginBackground.uvRect;
            // Crops the texture instead of stretching it. A 480-high panel gives 480/640 = 0.75 of
            // the texture height. An 800-high panel gives 1.25, which is clamped to 1, so the
            // whole texture is used.
            tempR.height = bgLoginH / 640f;
            if (tempR.height > 1)
                tempR.height = 1;
            LoginBackground.uvRect = tempR;

            bgRegH = RegBackground.height;
            tempR = RegBackground.uvRect;
            tempR.height = bgRegH / 640f;
            if (tempR.height > 1)
                tempR.height = 1;
            RegBackground.uvRect = tempR;

            // The login panel is hidden until EnterState(LOGIN) sets its alpha back to 1.
            ContainerLogin.alpha = 0;

            // Uses integer division. With bgH 640 and bgLoginH 400 the start y is 320 + 200 = 520,
            // which places the panel's centre half a panel above the top edge. Odd sizes drop the
            // half pixel.
            startLoginLP = new Vector3(0, (bgH / 2 + bgLoginH / 2), 0);
            startRegLP = new Vector3(0, (bgH / 2 + bgRegH / 2), 0);

            // Parks the two markers at the left and right edges. Items reparented under MarkRight
            // and moved to local x = width/2 sit half their width past the right edge, which is
            // where slide-ins start and slide-outs end.
            MarkLeft.transform.localPosition = new Vector3(-bgW / 2, 0, 0);
            MarkRight.transform.localPosition = new Vector3(bgW / 2, 0, 0);

            FadeIn();
        }

        /// <summary>
        /// Calls base.Update first, then handles Escape according to the current state. LOGIN and
        /// REGISTER go through ChangeStateHome, which ignores the key while isClickable is false,
        /// for example mid-tween. LOGIN_FB and LOGIN_TRIAL ignore Escape entirely.
        /// </summary>
        void Update()
        {
            base.Update();
            switch (curState)
            {
                case HomeState.HOME:
                    if (!isLoggedIn && Input.GetKeyDown(KeyCode.Escape))
                    {
                        PopupViewScript.GetInstance().ShowFullPopup(LangHelper.GetText("home_quit"), GameQuit, null, "ok_default", "cancel_default");
                    }
                    break;
                case HomeState.LOGIN:
                    if (Input.GetKeyDown(KeyCode.Escape))
                    {
                        ChangeStateHome();
                    }
                    break;
                case HomeState.REGISTER:
                    if (!isRegistering && Input.GetKeyDown(KeyCode.Escape))
                    {
                        ChangeStateHome();
                    }
                    break;
            }
        }

        void GameQuit()
        {
            AppFunctionHelper.QuitApplication(false);
        }

        /// <summary>
        /// Runs with the state being left, before curState changes. Leaving HOME turns BlockInput
        /// on. LOGIN and REGISTER turn it off only after their slide-out finishes. LOGIN_FB and
        /// LOGIN_TRIAL turn it off at once.
        /// </summary>
        void ExitState(HomeState state)
        {
            switch (state)
            {
                case HomeState.HOME:
                    BlockInput.SetActive(true);
                    return;
                case HomeState.LOGIN_FB:
                    BlockInput.SetActive(false);
                    // A login that succeeded during the FB or trial request goes straight to the
                    // lobby. Otherwise buttons become usable again.
                    if (isLoggedIn) //CHECK KILL APP
                    {
                        isClickable = false;
                        FadeOutToLobby();
                    }
                    else
                        isClickable = true;
                    return;
                case HomeState.LOGIN_TRIAL:
                    BlockInput.SetActive(false);
                    if (isLoggedIn) //CHECK KILL APP
                    {
                        isClickable = false;
                        FadeOutToLobby();
                    }
                    else
                        isClickable = true;
                    return;
                case HomeState.LOGIN:
                    StartCoroutine(DelayInputLoseFocus(HomeState.LOGIN));
                    return;
                case HomeState.REGISTER:
                    StartCoroutine(DelayInputLoseFocus(HomeState.REGISTER));
                    return;
            }
        }

        /// <summary>
        /// Drops keyboard focus, then waits one transition time. It then clears the fields and
        /// reparents each item under MarkRight; in Unity, setting parent keeps the world position,
        /// so nothing jumps. Each item then slides to width/2, off the right edge. The last item's
        /// completion slides the whole panel up to its start position, hides it, and unlocks input
        /// or heads to the lobby.
        /// </summary>
        private IEnumerator DelayInputLoseFocus(HomeState state)
        {
            KeyboardScript.Instance.Input_LoseFocus();
            yield return new WaitForSeconds(TRASITION_TIME);
            if (state == HomeState.REGISTER)
            {
                RegisterPassLbl.setText(string.Empty);
                RegisterCapchaLbl.setText(string.Empty);
                RegisterRepassLbl.setText(string.Empty);
                RegisterUsernameLbl.setText(string.Empty);

                RegisterUsername.transform.parent = MarkRight.transform;
                PasswordSet.transform.parent = MarkRight.transform;
                CaptchaSet.transform.parent = MarkRight.transform;
                BtnReg.transform.parent = MarkRight.transform;

                // Register items leave at 0, 0.1, 0.2 and 0.3 s, each taking 0.3 s. The panel
                // therefore starts rising about 0.6 s after the fields clear and is gone about 0.9
                // s after.
                RegisterUsername.transform.DOLocalMoveX(RegisterUsername.width / 2, TRASITION_TIME);
                PasswordSet.transform.DOLocalMoveX(RegisterUsername.width / 2, TRASITION_TIME).SetDelay(DELAY_TIME);
                CaptchaSet.transform.DOLocalMoveX(RegisterUsername.width / 2, TRASITION_TIME).SetDelay(.2f);
                BtnReg.transform.DOLocalMoveX(BtnReg.GetComponent<UISprite>().width / 2, TRASITION_TIME).SetDelay(.3f).OnComplete(
                    () =>
                    {
                        ContainerReg.transform.DOLocalMoveY(startRegLP.y, TRASITION_TIME).OnComplete(
                            () =>
                            {
                                ContainerReg.alpha = 0;
                                BlockInput.SetActive(false);
                                if (isLoggedIn)
                                {
                                    isClickable = false;
                                    FadeOutToLobby();
                                }
                                else
                                    isClickable = true;
                            }
                            );
                    }
                    );
            }
            // The login panel has three items, staggered 0, 0.1 and 0.2 s, so its panel starts
            // rising about 0.5 s after the fields clear.
            if (state == HomeState.LOGIN)
            {
                LoginPassLbl.setText(string.Empty);
                LoginUsernameLbl.setText(string.Empty);

                LoginUsername.transform.parent = MarkRight.transform;
                LoginPass.transform.parent = MarkRight.transform;
                BtnLogin.transform.parent = MarkRight.transform;

                LoginUsername.transform.DOLocalMoveX(LoginUsername.width / 2, TRASITION_TIME);
                LoginPass.transform.DOLocalMoveX(LoginPass.width / 2, TRASITION_TIME).SetDelay(DELAY_TIME);
                BtnLogin.transform.DOLocalMoveX(BtnLogin.GetComponent<UISprite>().width / 2, TRASITION_TIME).SetDelay(.2f).OnComplete(
                    () =>
                    {
                        ContainerLogin.transform.DOLocalMoveY(startLoginLP.y, TRASITION_TIME).OnComplete(
                            () =>
                            {
                                ContainerLogin.alpha = 0;
                                BlockInput.SetActive(false);
                                if (isLoggedIn)
                                {
                                    FadeOutToLobby();
                                    isClickable = false;
                                }
                                else
                                    isClickable = true;
                            }
                            );
                    }
                    );
            }
        }

        /// <summary>
        /// Prepares the panel for the state being entered. LOGIN_TRIAL only re-enables clicks,
        /// because the trial request continues under the loading popup. HOME needs nothing, because
        /// ExitState already slid the previous panel away. LOGIN_FB has no case and leaves clicks
        /// disabled.
        /// </summary>
        void EnterState(HomeState state)
        {
            switch (state)
            {
                case HomeState.LOGIN_TRIAL:
                    isClickable = true;
                    return;
                case HomeState.HOME:
                    break;
                case HomeState.LOGIN:
                    LoginUsernameLbl.Focus();
                    // Prefills the username saved in ClientHelper.UserInfo, so a returning user
                    // only needs to type the password.
                    if (!string.IsNullOrEmpty(ClientHelper.UserInfo.UNAME))
                    {
                        LoginUsernameLbl.setText(ClientHelper.UserInfo.UNAME);
                    }
                    // Reparenting happens before localPosition is read, so the kept y and z are in
                    // MarkRight's space. Only x is replaced, with the off-screen value width/2.
                    LoginUsername.transform.parent = MarkRight.transform;
                    Vector3 lp = LoginUsername.transform.localPosition;
                    LoginUsername.transform.localPosition = new Vector3(LoginUsername.width / 2, lp.y, lp.z);

                    LoginPass.transform.parent = MarkRight.transform;
                    lp = LoginPass.transform.localPosition;
                    LoginPass.transform.localPosition = new Vector3(LoginPass.GetComponent<UISprite>().width / 2, lp.y, lp.z);

                    BtnLogin.transform.parent = MarkRight.transform;
                    lp = BtnLogin.transform.localPosition;
                    BtnLogin.transform.localPosition = new Vector3(BtnLogin.GetComponent<UISprite>().width / 2, lp.y, lp.z);

                    // The panel becomes visible while still above the screen. It then drops to y 0
                    // over 0.3 s, and only then re-enables clicks and slides the fields in.
                    ContainerLogin.alpha = 1;
                    ContainerLogin.transform.localPosition = startLoginLP;
                    ContainerLogin.transform.DOLocalMoveY(0, TRASITION_TIME).OnComplete(

                        () =>
                        {
                            isClickable = true;
                            LoginTweenIn();
                        }
                        );
                    return;
                case HomeState.REGISTER:
                    RegisterUsernameLbl.Focus();
                    // Hides the old captcha image while the panel enters. RegisterTweenIn loads a
                    // new one once the captcha row has slid in.
                    CapchaController.HideCapchaDisplay();
                    RegisterUsername.transform.parent = MarkRight.transform;
                    lp = RegisterUsername.transform.localPosition;
                    RegisterUsername.transform.localPosition = new Vector3(RegisterUsername.width / 2, lp.y, lp.z);

                    PasswordSet.transform.parent = MarkRight.transform;
                    lp = PasswordSet.transform.localPosition;
                    PasswordSet.transform.localPosition = new Vector3(RegisterUsername.width / 2, lp.y, lp.z);

                    CaptchaSet.transform.parent = MarkRight.transform;
                    lp = CaptchaSet.transform.localPosition;
                    CaptchaSet.transform.localPosition = new Vector3(RegisterUsername.width / 2, lp.y, lp.z);

                    BtnReg.transform.parent = MarkRight.transform;
                    lp = BtnReg.transform.localPosition;
                    BtnReg.transform.localPosition = new Vector3(BtnReg.GetComponent<UISprite>().width / 2, lp.y, lp.z);

                    ContainerReg.alpha = 1;
                    ContainerReg.transform.localPosition = startRegLP;


                    ContainerReg.transform.DOLocalMoveY(0, TRASITION_TIME).OnComplete(
                        () =>
                        {
                            isClickable = true;
                            RegisterTweenIn();
                        }
                        );
                    return;
            }
        }

        /// <summary>
        /// The order is required: ExitState must see the old state, and EnterState the new one.
        /// Clicks stay off until a tween or EnterState turns them back on.
        /// </summary>
        void ChangeState(HomeState nextState)
        {
            Debug.Log("CHANGE STAGE");
            isClickable = false;
            ExitState(curState);
            curState = nextState;
            EnterState(curState);
        }

        /// <summary>
        /// Same transition as ChangeState, but run as a RunViewScript step. It reports completion
        /// through end.OnEnd one frame after the state switch, while the panel tweens may still be
        /// running.
        /// </summary>
        IEnumerator ChangeStateIE(HomeState nextState, OnIEnumeratorEnd end)
        {
            isClickable = false;
            ExitState(curState);
            curState = nextState;
            EnterState(curState);
            //Here is the waiting area
            yield return null;
            end.OnEnd(this);

        }

        #region PUBLIC ACTION
        /// <summary>
        /// Each public state change checks isClickable, so taps during a transition are dropped,
        /// and plays the click sound before switching.
        /// </summary>
        public void ChangeStateLogin()
        {

            if (isClickable)
            {
                SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
                ChangeState(HomeState.LOGIN);
            }
        }
        public void ChangeStateRegister()
        {

            if (isClickable)
            {
                SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
                ChangeState(HomeState.REGISTER);
            }
        }

        public void ChangeStateHome()
        {
            if (isClickable)
            {
                SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
                ChangeState(HomeState.HOME);
            }
        }

        public void OpenHelp()
        {

        }



        #endregion

        /// <summary>
        /// Every result handler follows this pattern: create an OnIEnumeratorEnd, start the
        /// coroutine with it, wrap both in an IEnumeratorS and pass that to RunViewScript. The
        /// coroutine calls end.OnEnd(this) after its one-frame yield.
        /// </summary>
        private void OpenLoadingMessage(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = OpenSimpleLoading(OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);
        }

        private void CloseLoadingMessage(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = CloseSimpleLoading(OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);
        }

        /// <summary>
        /// Lets the controller re-enable the buttons without changing state.
        /// </summary>
        private void UnlockClick(Dictionary<string, object> param)
        {
            isClickable = true;
        }

        private IEnumerator OpenSimpleLoading(OnIEnumeratorEnd end)
        {
            // isdestroyed skips the UI call once it is set. The coroutine still yields and reports
            // its end, so whatever waits on OnEnd is not left waiting.
            if (!isdestroyed)
            {
                loading.Open();
            }
            yield return null;
            end.OnEnd(this);
        }

        private IEnumerator CloseSimpleLoading(OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                loading.Close();
            }
            yield return null;
            end.OnEnd(this);
        }



        #region PUBLIC TEST
        /// <summary>
        /// Needs the Facebook SDK to be initialized; otherwise the tap does nothing apart from the
        /// log line. Switching to LOGIN_FB turns BlockInput on through ExitState(HOME). The
        /// controller then gets "LoginFB" with no parameters.
        /// </summary>
        public void LoginFacebook()
        {
            

            Debug.Log("Trial : " + isClickable + " : , " + FB.IsInitialized);
            if (isClickable && FB.IsInitialized)
            {
                SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
                ChangeState(HomeState.LOGIN_FB);
                Controller.OnHandleEvent("LoginFB",null);
                isClickable = false;
            }
        }

        /// <summary>
        /// Shows the loading popup and enters LOGIN_TRIAL, whose EnterState turns clicks back on.
        /// It then sends "TrialPlay" with a device-account suggestion and an IMEI token, for
        /// example IMEI 123 gives "imei123".
        /// </summary>
        public void TrialPlay()
        {
            if (isClickable)
            {
                SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            loading.Open();
            ChangeState(HomeState.LOGIN_TRIAL);
            Dictionary<string, object> params_ = new Dictionary<string, object>();
            string suggestion = string.Empty;
            // If reading the device account throws, the stack trace goes to NGUIDebug and
            // "suggestion" is sent as an empty string, so the request still goes out.
            try
            {
                suggestion = AppFunctionHelper.GetDeviceAccount();
            }
            catch (Exception ex)
            {
                NGUIDebug.Log("Get Token Exception: " + ex.StackTrace);
            }

            string token = "imei" + ClientHelper.HardWare.IMEI;
            params_.Add("suggestion", suggestion);
            params_.Add("token", token);
            Controller.OnHandleEvent("TrialPlay", params_);
            }
        }
        #endregion


        #region REGISTER

        public void ResetCapcha()
        {
            if (isClickable)
            {
                CapchaController.LoadCapcha();
            }
        }

        /// <summary>
        /// Checks the register form in a fixed order and stops at the first failure with its own
        /// alert: username empty, length 4 to 20, format, password empty, format, length 6 to 20,
        /// repeat empty, repeat equal, captcha empty. For example "abc" fails the length check and
        /// never reaches the format check.
        /// </summary>
        public void OnRegister()
        {
            if (isClickable)
            {
                SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
                if (string.IsNullOrEmpty(RegisterUsernameLbl.getText()))
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_reg_nouname"));
                    return;
                }
                if (RegisterUsernameLbl.getText().Length < 4 || RegisterUsernameLbl.getText().Length > 20)
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_reg_unamelen"));
                    return;
                }
                if (!regexUname.IsMatch(RegisterUsernameLbl.getText()))
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_reg_unamformat"));
                    return;
                }
                if (string.IsNullOrEmpty(RegisterPassLbl.getText()))
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_reg_nopass"));
                    return;
                }
                if (!regexPass.IsMatch(RegisterPassLbl.getText()))
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_reg_passformat"));
                    return;
                }
                if (RegisterPassLbl.getText().Length < 6 || RegisterPassLbl.getText().Length > 20)
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_reg_passlen"));
                    return;
                }
                if (string.IsNullOrEmpty(RegisterRepassLbl.getText()))
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_reg_norepass"));
                    return;
                }
                if (!RegisterPassLbl.getText().Equals(RegisterRepassLbl.getText()))
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_reg_passnomatch"));
                    return;
                }
                if (string.IsNullOrEmpty(RegisterCapchaLbl.getText()))
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_reg_capcha"));
                    return;
                }
                // The username is checked in its typed case but sent lowercased, so "Player_01"
                // becomes "player_01". The password and captcha are sent unchanged.
                isRegistering = true;
                loading.Open();
                Dictionary<string, object> params_ = new Dictionary<string,object>();
                params_.Add("uname", RegisterUsernameLbl.getText().ToLower());
                params_.Add("pass", RegisterPassLbl.getText());
                params_.Add("captcha", RegisterCapchaLbl.getText());
                Controller.OnHandleEvent("RequestLGI2Register", params_);
            }
        }
        #endregion


        /// <summary>
        /// Same checks as registration but without a password length check or a click sound. Passes
        /// the lowercased username and the password to "RequestLGI0Login" behind the loading popup.
        /// </summary>
        public void OnLogin()
        {
            
            if (isClickable)
            {
                if (string.IsNullOrEmpty(LoginUsernameLbl.getText()))
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_login_nouname"));
                    return;
                }
                if (LoginUsernameLbl.getText().Length < 4 || LoginUsernameLbl.getText().Length > 20)
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_login_unamelen"));
                    return;
                }
                if (!regexUname.IsMatch(LoginUsernameLbl.getText()))
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_login_unamformat"));
                    return;
                }
                if (string.IsNullOrEmpty(LoginPassLbl.getText()))
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_login_nopass"));
                    return;
                }
                if (!regexPass.IsMatch(LoginPassLbl.getText()))
                {
                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("home_login_passformat"));
                    return;
                }
                loading.Open();
                Dictionary<string, object> params_ = new Dictionary<string, object>();
                params_.Add("uname", LoginUsernameLbl.getText().ToLower());
                params_.Add("pass", LoginPassLbl.getText());

                Controller.OnHandleEvent("RequestLGI0Login", params_);
            }
        }

        /// <summary>
        /// Expects string values under "msg", "uname" and "pass"; a missing key or a value of
        /// another type throws at the cast. The cached credentials come from this dictionary, not
        /// from the form. Clicking the popup, titled with home_reg_success, logs in with them.
        /// </summary>
        private void OnRegisterSuccessful(Dictionary<string, object> param)
        {
            string msg = (string)param["msg"];
            CacheUname = (string)param["uname"];
            CachePass = (string)param["pass"];
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = CloseSimpleLoading(OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);

            OnIEnumeratorEnd OIEE2 = new OnIEnumeratorEnd();
            ienu = OpenPopupClick(msg, OnRegSuccessClick, OIEE2, LangHelper.GetText("home_reg_success"));
            ienus = new IEnumeratorS(ienu, OIEE2);
            RunViewScript(ienus, false);
        }

        /// <summary>
        /// Sends the same "RequestLGI0Login" request as OnLogin, using the cached credentials
        /// rather than re-reading the input fields.
        /// </summary>
        private void OnRegSuccessClick()
        {
            loading.Open();

            Dictionary<string, object> params_ = new Dictionary<string, object>();
            params_.Add("uname", CacheUname);
            params_.Add("pass", CachePass);

            Controller.OnHandleEvent("RequestLGI0Login", params_);
        }

        /// <summary>
        /// isLoggedIn is set before the HOME transition is queued. That way the ExitState run by
        /// ChangeStateIE sees it and starts FadeOutToLobby, after the slide-out for LOGIN and
        /// REGISTER or at once for LOGIN_FB and LOGIN_TRIAL. If curState is already HOME, ExitState
        /// only turns BlockInput on. Push notification setup is queued last.
        /// </summary>
        private void OnLoginSuccessful(Dictionary<string, object> param)
        {
            isLoggedIn = true;
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = CloseSimpleLoading(OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);

            OnIEnumeratorEnd OIEE2 = new OnIEnumeratorEnd();
            ienu = ChangeStateIE(HomeState.HOME, OIEE2);
            ienus = new IEnumeratorS(ienu, OIEE2);
            RunViewScript(ienus, false);

            OnIEnumeratorEnd OIEE3 = new OnIEnumeratorEnd();
            ienu = StartGCMIE(OIEE3);
            ienus = new IEnumeratorS(ienu, OIEE3);
            RunViewScript(ienus, false);
        }

        IEnumerator StartGCMIE(OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                Game.Model.Invoker.Function.PushNotification.OnCreate();
            }
            //Here is the waiting area
            yield return null;
            end.OnEnd(this);

        }

        /// <summary>
        /// Waits a frame, asks the base class to load "MainGame", then clears the AUTO_LOGIN flag.
        /// </summary>
        IEnumerator ToLobby()
        {
            yield return null;
            LoadLevelUnActivation("MainGame");
            CacheDataHelper.AUTO_LOGIN = false;
        }

        /// <summary>
        /// FB and trial attempts return to HOME. Since isLoggedIn is false there, ExitState
        /// re-enables clicks. A register failure clears isRegistering so Escape works again. The
        /// handler then closes the loading popup, shows the server message, and removes BlockInput
        /// after 0.6 s.
        /// </summary>
        private void OnLoginRegisterFail(Dictionary<string, object> param)
        {
            if (curState == HomeState.LOGIN_FB || curState == HomeState.LOGIN_TRIAL)
            {
                OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
                ienu = ChangeStateIE(HomeState.HOME, OIEE);
                ienus = new IEnumeratorS(ienu, OIEE);
                RunViewScript(ienus, false);
            }
            if (curState == HomeState.REGISTER)
            {
                isRegistering = false;
            }
            string msg = (string)param["msg"];
            
            OnIEnumeratorEnd OIEE3 = new OnIEnumeratorEnd();
            ienu = CloseSimpleLoading(OIEE3);
            ienus = new IEnumeratorS(ienu, OIEE3);
            RunViewScript(ienus, false);

            OnIEnumeratorEnd OIEE2 = new OnIEnumeratorEnd();
            ienu = OpenPopupClickIE(msg, OIEE2);
            ienus = new IEnumeratorS(ienu, OIEE2);
            RunViewScript(ienus, false);

            OIEE3 = new OnIEnumeratorEnd();
            ienu = CloseBlockInput(OIEE3);
            ienus = new IEnumeratorS(ienu, OIEE3);
            RunViewScript(ienus, false);
        }

        /// <summary>
        /// Unlike the other handlers, this runs directly rather than through RunViewScript. Leaving
        /// LOGIN_FB turns BlockInput off and re-enables clicks, then the message is shown.
        /// </summary>
        private void OnLoginFBFail(Dictionary<string, object> param)
        {
            ChangeState(HomeState.HOME);
            string msg = (string)param["msg"];
            OpenPopupClick(msg);
        }

        private void OpenPopupClick(string msg)
        {
            PopupViewScript.GetInstance().ShowAlertPopup(msg);
        }

        private IEnumerator OpenPopupClickIE(string msg, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                 OpenPopupClick(msg);
            }
            yield return null;
            end.OnEnd(this);
        }

        private IEnumerator CloseBlockInput(OnIEnumeratorEnd onend)
        {
            // The 0.6 s wait comes before the isdestroyed check. OnEnd is called even when the
            // script was destroyed during the wait.
            yield return new WaitForSeconds(0.6f);

            if (!isdestroyed)
            {
                BlockInput.SetActive(false);
            }

            onend.OnEnd(this);
        }

        /// <summary>
        /// Unlike the one-argument overload, this shows the alert with a click callback, a
        /// "pupup_close" button key and an optional title. Registration success uses it to chain
        /// into the automatic login.
        /// </summary>
        private IEnumerator OpenPopupClick(string msg, OnButtonClick OnClick, OnIEnumeratorEnd end, string tit = "")
        {
            if (!isdestroyed)
            {
                PopupViewScript.GetInstance().ShowAlertPopup(msg, OnClick, "pupup_close", title: tit);
            }
            yield return null;
            end.OnEnd(this);
        }

        private void ResetCaptcha(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = ResetCaptcha(OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);
        }

        /// <summary>
        /// Loads a new captcha image when the controller asks for one, for example after a failed
        /// registration attempt.
        /// </summary>
        private IEnumerator ResetCaptcha(OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                CapchaController.LoadCapcha();
            }

            //Here is the waiting area
            yield return null;
            end.OnEnd(this);

        }

        #region Language
        private void OnChangeLanguage(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = OnChangeLanguageIE(OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);
        }

        /// <summary>
        /// Reapplies the same localized placeholder keys as SetSize, so all six inputs follow a
        /// language change.
        /// </summary>
        private IEnumerator OnChangeLanguageIE(OnIEnumeratorEnd end)
        {
            LoginUsernameLbl.defaultText = LangHelper.GetText("login_username");
            LoginUsernameLbl.SetDefaultText();
            LoginPassLbl.defaultText = LangHelper.GetText("login_password");
            LoginPassLbl.SetDefaultText();
            RegisterUsernameLbl.defaultText = LangHelper.GetText("register_username");
            RegisterUsernameLbl.SetDefaultText();
            RegisterPassLbl.defaultText = LangHelper.GetText("register_password");
            RegisterPassLbl.SetDefaultText();
            RegisterRepassLbl.defaultText = LangHelper.GetText("register_repassword");
            RegisterRepassLbl.SetDefaultText();
            RegisterCapchaLbl.defaultText = LangHelper.GetText("register_capcha");
            RegisterCapchaLbl.SetDefaultText();
            yield return null;
            end.OnEnd(this);
        }
        #endregion

        #region RECONNECT_EVENT
        /// <summary>
        /// Runs the base handling first, then shows the reconnect panel and queues HideLoading.
        /// Hiding the loader also unlocks clicks and BlockInput, so the reconnect panel is the only
        /// overlay left.
        /// </summary>
        protected override void OpenReconnecting(Dictionary<string, object> param)
        {
            base.OpenReconnecting(param);
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = OpenReconnect(OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);
            OnIEnumeratorEnd OIEE2 = new OnIEnumeratorEnd();
            ienu = HideLoading(OIEE2);
            ienus = new IEnumeratorS(ienu, OIEE2);
            RunViewScript(ienus, false);
        }

        private IEnumerator OpenReconnect(OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                reconnect.Open();
            }
            //Here is the waiting area
            yield return null;
            end.OnEnd(this);

        }

        protected override void HideReconnecting(Dictionary<string, object> param)
        {
            base.HideReconnecting(param);
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = CloseReconnect(OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);
        }

        private IEnumerator CloseReconnect(OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                reconnect.Close();
            }
            //Here is the waiting area
            yield return null;
            end.OnEnd(this);

        }


        protected override void OpenLoadingProgress(Dictionary<string, object> param)
        {
            base.OpenLoadingProgress(param);
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = OpenLoading(OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);
        }

        private IEnumerator OpenLoading(OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                loading.Open();
            }
            //Here is the waiting area
            yield return null;
            end.OnEnd(this);
        }

        protected override void HideLoadingProgress(Dictionary<string, object> param)
        {
            base.HideLoadingProgress(param);
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = HideLoading(OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);
        }

        /// <summary>
        /// Besides closing the loader, sets isClickable and removes BlockInput regardless of
        /// curState. Any code path that hides the loading progress therefore makes the screen
        /// interactive.
        /// </summary>
        private IEnumerator HideLoading(OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                loading.Close();
                isClickable = true;
                BlockInput.SetActive(false);
            }
            //Here is the waiting area
            yield return null;
            end.OnEnd(this);

        }

        /// <summary>
        /// Overrides without calling the base, so the base class's auto-login-success handling does
        /// not run on this screen.
        /// </summary>
        protected override void OnAutoLoginSuccess(Dictionary<string, object> param)
        {
        }

        protected override void OpenRetryPopup(Dictionary<string, object> param)
        {
            base.OpenRetryPopup(param);
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = PopupRetryConnect(LangHelper.GetText("reconnect_retry"), OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);
        }

        protected override void OnReconnected(Dictionary<string, object> param)
        {
            base.OnReconnected(param);
        }

        /// <summary>
        /// Also overrides without calling the base, so a request to go to the home scene does
        /// nothing while this screen is showing.
        /// </summary>
        protected override void ToHomeScene(Dictionary<string, object> param)
        {
        }

        private IEnumerator PopupRetryConnect(string msg, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                // Retry restarts the network connection. Cancel calls QuitApplication with true,
                // unlike the home-screen quit prompt, which passes false.
                PopupViewScript.GetInstance().ShowFullPopup(msg, RetryConfirm, RetryCancel, "ok_default", "reconnect_cancel_btn");
            }
            yield return null;
            end.OnEnd(this);
        }

        private void RetryConfirm()
        {
            NetworkConnector.StartNetwork();
        }

        private void RetryCancel()
        {
            AppFunctionHelper.QuitApplication(true);
        }
        #endregion

        #region FAKE_REQUEST
        public void SendFakeRequest()
        {
            // Not gated by isClickable, and passes no parameters.
            Controller.OnHandleEvent("FakeRequest", null);
        }
        #endregion

        #region SET_INPUT_SUBMIT
        //SET INPUT TO SUBMIT
        public void LoginUNameSubmit()
        {
            // Focus only jumps when the next field is empty, so re-submitting a filled username
            // does not overwrite where the user is typing.
            if (string.IsNullOrEmpty(LoginPassLbl.getText()))
            {
                LoginPassLbl.Focus();
            }
        }

        public void RegUNameSubmit()
        {
            if (string.IsNullOrEmpty(RegisterPassLbl.getText()))
            {
                RegisterPassLbl.Focus();
            }
        }

        public void RegPassSubmit()
        {
            if (string.IsNullOrEmpty(RegisterRepassLbl.getText()))
            {
                RegisterRepassLbl.Focus();
            }
        }

        public void RegRePassSubmit()
        {
            if (string.IsNullOrEmpty(RegisterCapchaLbl.getText()))
            {
                RegisterCapchaLbl.Focus();
            }
        }

        public void RegCaptchaSubmit()
        {
            // The last field in the register chain. It only clears isShowingCapchaInput;
            // registering still needs the register button.
            isShowingCapchaInput = false;
        }
        #endregion

        #region TWEEN
        //FADE
        void FadeIn()
        {
            // Each button is parked off the right edge under MarkRight, then reparented to its
            // container, keeping its world position. Tweening its local x to 0 slides it in from
            // the right. The full layout staggers four buttons at 0, 0.05, 0.1 and 0.15 s; the
            // short layout staggers two.
            isClickable = false;
            if (isFullFunc)
            {
                BtnHomeFB.transform.parent = MarkRight.transform;
                BtnHomeLogin.transform.parent = MarkRight.transform;
                BtnHomeTrial.transform.parent = MarkRight.transform;
                BtnHomeReg.transform.parent = MarkRight.transform;

                Vector3 lp = BtnHomeFB.transform.localPosition;
                BtnHomeFB.transform.localPosition = new Vector3(BtnHomeFB.GetComponent<UISprite>().width / 2, lp.y, lp.z);
                BtnHomeFB.transform.parent = ContainerHomeFull.transform;
                BtnHomeFB.transform.DOLocalMoveX(0, TRASITION_TIME);
                
                lp = BtnHomeLogin.transform.localPosition;
                BtnHomeLogin.transform.localPosition = new Vector3(BtnHomeLogin.GetComponent<UISprite>().width / 2, lp.y, lp.z);
                BtnHomeLogin.transform.parent = ContainerHomeFull.transform;
                BtnHomeLogin.transform.DOLocalMoveX(0, TRASITION_TIME).SetDelay(FADEOUT_DELAY_TIME);
                
                lp = BtnHomeTrial.transform.localPosition;
                BtnHomeTrial.transform.localPosition = new Vector3(BtnHomeTrial.GetComponent<UISprite>().width / 2, lp.y, lp.z);
                BtnHomeTrial.transform.parent = ContainerHomeFull.transform;
                BtnHomeTrial.transform.DOLocalMoveX(0, TRASITION_TIME).SetDelay(DELAY_TIME);
                
                lp = BtnHomeReg.transform.localPosition;
                BtnHomeReg.transform.localPosition = new Vector3(BtnHomeReg.GetComponent<UISprite>().width / 2, lp.y, lp.z);
                BtnHomeReg.transform.parent = ContainerHomeFull.transform;
                BtnHomeReg.transform.DOLocalMoveX(0, TRASITION_TIME).SetDelay(.15f).OnComplete(
                    ()=>
                    {
                        // Clicks return only after the last button lands. If DataDispatchHelper
                        // holds a true TRIAL_REGISTER flag, it is cleared first and the register
                        // panel opens at once. Only the four-button layout makes this check.
                        isClickable = true;
                        var isTrialRegister = DataDispatchHelper.GetData(DataDispatchHelper.TRIAL_REGISTER);
                        if (isTrialRegister != null && ((bool)isTrialRegister))
                        {
                            DataDispatchHelper.SetData(DataDispatchHelper.TRIAL_REGISTER, false);
                            ChangeState(HomeState.REGISTER);
                        }
                    }
                    );
            }
            else
            {
                BtnHomeFBLess.transform.parent = MarkRight.transform;
                BtnHomeTrialLess.transform.parent = MarkRight.transform;

                Vector3 lp = BtnHomeFBLess.transform.localPosition;
                BtnHomeFBLess.transform.localPosition = new Vector3(BtnHomeFBLess.GetComponent<UISprite>().width / 2, lp.y, lp.z);
                BtnHomeFBLess.transform.parent = ContainerHomeLess.transform;
                BtnHomeFBLess.transform.DOLocalMoveX(0, TRASITION_TIME);
                
                lp = BtnHomeTrialLess.transform.localPosition;
                BtnHomeTrialLess.transform.localPosition = new Vector3(BtnHomeTrialLess.GetComponent<UISprite>().width / 2, lp.y, lp.z);
                BtnHomeTrialLess.transform.parent = ContainerHomeLess.transform;
                BtnHomeTrialLess.transform.DOLocalMoveX(0, TRASITION_TIME).SetDelay(FADEOUT_DELAY_TIME).OnComplete(
                    () =>
                    {
                        isClickable = true;
                    }
                    );
            }

            // These five widgets start fully transparent and fade to full opacity over the same
            // 0.3 s as the button slides.
            HomeMiddle.alpha = 0;
            GirlLogo.alpha = 0;
            TableLogo.alpha = 0;
            HomeTop.alpha = 0;
            HomeBottom.alpha = 0;

            DOTween.To(() => HomeMiddle.alpha, x => HomeMiddle.alpha = x, 1, TRASITION_TIME);
            DOTween.To(() => HomeTop.alpha, x => HomeTop.alpha = x, 1, TRASITION_TIME);
            DOTween.To(() => HomeBottom.alpha, x => HomeBottom.alpha = x, 1, TRASITION_TIME);
            DOTween.To(() => GirlLogo.alpha, x => GirlLogo.alpha = x, 1, TRASITION_TIME);
            DOTween.To(() => TableLogo.alpha, x => TableLogo.alpha = x, 1, TRASITION_TIME);
        }

        /// <summary>
        /// Starts the scene-change effect, reparents the home buttons under MarkRight and slides
        /// them back to width/2, off the right edge. The last button's completion starts ToLobby.
        /// The logos, top and bottom fade to 0, while HomeMiddle keeps its alpha.
        /// </summary>
        void FadeOutToLobby()
        {
            StartCoroutine(EffectLoadSceneViewScript.Instance.OpenEffect(null, null));
            if (isFullFunc)
            {
                BtnHomeFB.transform.parent = MarkRight.transform;
                BtnHomeLogin.transform.parent = MarkRight.transform;
                BtnHomeTrial.transform.parent = MarkRight.transform;
                BtnHomeReg.transform.parent = MarkRight.transform;

                BtnHomeFB.transform.DOLocalMoveX(BtnHomeFB.GetComponent<UISprite>().width / 2, TRASITION_TIME);
                BtnHomeLogin.transform.DOLocalMoveX(BtnHomeLogin.GetComponent<UISprite>().width / 2, TRASITION_TIME).SetDelay(FADEOUT_DELAY_TIME);
                BtnHomeTrial.transform.DOLocalMoveX(BtnHomeTrial.GetComponent<UISprite>().width / 2, TRASITION_TIME).SetDelay(DELAY_TIME);
                BtnHomeReg.transform.DOLocalMoveX(BtnHomeReg.GetComponent<UISprite>().width / 2, TRASITION_TIME).SetDelay(.15f).OnComplete(
                    () =>
                    {
                        StartCoroutine(ToLobby());
                    }
                    );
            }
            else
            {
                BtnHomeFBLess.transform.parent = MarkRight.transform;
                BtnHomeTrialLess.transform.parent = MarkRight.transform;

                BtnHomeFBLess.transform.DOLocalMoveX(BtnHomeFBLess.GetComponent<UISprite>().width / 2, TRASITION_TIME);
                BtnHomeTrialLess.transform.DOLocalMoveX(BtnHomeTrialLess.GetComponent<UISprite>().width / 2, TRASITION_TIME).SetDelay(DELAY_TIME).OnComplete(
                    () =>
                    {
                        StartCoroutine(ToLobby());
                    }
                    );
            }
            DOTween.To(() => GirlLogo.alpha, x => GirlLogo.alpha = x, 0, TRASITION_TIME);
            DOTween.To(() => TableLogo.alpha, x => TableLogo.alpha = x, 0, TRASITION_TIME);
            DOTween.To(() => HomeTop.alpha, x => HomeTop.alpha = x, 0, TRASITION_TIME);
            DOTween.To(() => HomeBottom.alpha, x => HomeBottom.alpha = x, 0, TRASITION_TIME);
        }

        /// <summary>
        /// Moves the login fields from MarkRight into their layout container, keeping their world
        /// position, then tweens local x to 0. Each field slides in from the right at 0, 0.1 and
        /// 0.2 s.
        /// </summary>
        void LoginTweenIn()
        {
            LoginUsername.transform.parent = ContainerButtonsLogin.transform;
            LoginPass.transform.parent = ContainerButtonsLogin.transform;
            BtnLogin.transform.parent = ContainerButtonsLogin.transform;

            LoginUsername.transform.DOLocalMoveX(0, TRASITION_TIME);
            LoginPass.transform.DOLocalMoveX(0, TRASITION_TIME).SetDelay(DELAY_TIME);
            BtnLogin.transform.DOLocalMoveX(0, TRASITION_TIME).SetDelay(.2f);
        }

        void RegisterTweenIn()
        {
            RegisterUsername.transform.parent = ContainerButtonsReg.transform;
            PasswordSet.transform.parent = ContainerButtonsReg.transform;
            // The captcha row is deactivated around its reparent and activated again at the end of
            // the same call. Its slide ends at 0.2 + 0.3 = 0.5 s, and only then is a new captcha
            // requested.
            CaptchaSet.SetActive(false);
            CaptchaSet.transform.parent = ContainerButtonsReg.transform;
            BtnReg.transform.parent = ContainerButtonsReg.transform;

            RegisterUsername.transform.DOLocalMoveX(0, TRASITION_TIME);
            PasswordSet.transform.DOLocalMoveX(0, TRASITION_TIME).SetDelay(DELAY_TIME);
            CaptchaSet.transform.DOLocalMoveX(0, TRASITION_TIME).SetDelay(.2f).OnComplete(
                () =>
                {
                    CapchaController.LoadCapcha();
                }
                );
            BtnReg.transform.DOLocalMoveX(0, TRASITION_TIME).SetDelay(0.3f);
            CaptchaSet.SetActive(true);
        }

        private void LogToPhoneUpdater(Dictionary<string, object> param)
        {
            // Appends " *+* " and the current DateTime tick count to the controller's message, so
            // repeated identical messages can be told apart, then queues it like the other
            // handlers.
            string msg = (string)param["msg"] + " *+* " + DateTime.Now.Ticks;
            OnIEnumeratorEnd OIEE = new OnIEnumeratorEnd();
            ienu = NGUIDebugLogToScreenIE(msg, OIEE);
            ienus = new IEnumeratorS(ienu, OIEE);
            RunViewScript(ienus, false);
        }

        private void NGUIDebugLogToScreen(string msg)
        {
        }
        private IEnumerator NGUIDebugLogToScreenIE(string msg, OnIEnumeratorEnd end)
        {
            NGUIDebugLogToScreen(msg);
            yield return null;
            end.OnEnd(this);
        }

        private IEnumerator NGUIDebugClear()
        {
            NGUIDebug.Clear();
            yield return null;
        }
        #endregion
    }

}
