/*
 * Runs the splash scene. A progress slider advances through connection stages while controller
 * updates, registered in Awake, change the stage, the loading text or the SIM info. The scene then
 * moves to the lobby, the home scene or an in-game scene. Most handlers wrap their work in a
 * one-frame coroutine that acts only if the view is not destroyed, yields once and calls
 * end.OnEnd, then hand it to RunViewScript as an IEnumeratorS. Update raises the slider toward the
 * cap of curState, and UpdateSplashState snaps it to the previous cap when a new stage begins.
 */
namespace View
{
    using Controller;
    using DG.Tweening;
    using GameProtocol;
    using GameProtocol.LGI;
    using Model.Helper;
    using Model.Interface;
    using Model.Object;
    using Network;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Utilities;

    public class SplashScript : SceneScript
    {
        /// <summary>
        /// Holds the last coroutine built by a handler and its wrapper. Each new handler replaces
        /// both, so only the latest is kept.
        /// </summary>
        private IEnumerator ienu;
        private IEnumeratorS ienus;
        private const float FADE_DURATION = 0.25f;
        public UILabel LoadingText;
        public UILabel BundleText;
        public UIWidget ContainerMiddle;
        public UIWidget ContainerBottom;
        /// <summary>
        /// The current stage; Update reads it every frame to choose the slider cap.
        /// </summary>
        private SplashState curState;
        /// <summary>
        /// Slider caps per stage. Each stage fills up to its own cap, and entering the next stage
        /// snaps the slider to the previous stage's cap.
        /// </summary>
        private const float PERCENT_SOCKET = 0.2f;
        private const float PERCENT_UDT0 = 0.3f;
        private const float PERCENT_ASSETBUNDLE = 0.8f;
        private const float PERCENT_LOGIN = 1f;
        public UISlider Slider;
        private ViberEmailAndroid viberPlugin;
        /// <summary>
        /// Fill speed in slider units per second. At 30 fps a frame adds about 0.0017, so filling
        /// from 0 to PERCENT_SOCKET takes about 4 seconds.
        /// </summary>
        private const float PERCENT_PER_SEC = 0.05f;

        private void Awake()
        {
            this.viberPlugin = base.GetComponent<ViberEmailAndroid>();
            Application.targetFrameRate = 30;
            MonoBehaviourHelper.Instance.Init();
            // These updaters are registered before the controller is created and started, so each
            // handler is in place when StartController runs.
            base.RegisterUpdater(new ViewScript.UIUpdateEvent(this.OnUDT0Error));
            base.RegisterUpdater(new ViewScript.UIUpdateEvent(this.UpdateLoadingMsg));
            base.RegisterUpdater(new ViewScript.UIUpdateEvent(this.UpdateSplashState));
            base.RegisterUpdater(new ViewScript.UIUpdateEvent(this.SetSimInfo));
            base.RegisterReconnectUpdater();
            this.Controller = new SplashController();
            base.Controller.StartController(this);
            this.LoadingText.text = LangHelper.GetText("splash_connecting");
            // Starts at the first stage with an empty slider, which Update then fills toward
            // PERCENT_SOCKET.
            this.curState = SplashState.SOCKET_INIT;
            Debug.Log("SLIDER : " + (this.Slider == null).ToString());
            this.Slider.value = 0f;
        }

        private void Start()
        {
            base.Start();
            Application.runInBackground = true;
            // The ratio goes through decimal and then float. For example, 1024x768 gives
            // 1.3333334f and sets IS_IPAD_4_3, while 1920x1080 gives about 1.78 and clears it.
            if ((float)((decimal)Screen.width / (decimal)Screen.height) == 1.3333334f)
            {
                CacheDataHelper.IS_IPAD_4_3 = true;
            }
            else
            {
                CacheDataHelper.IS_IPAD_4_3 = false;
            }
        }

        private void GameQuit()
        {
            AppFunctionHelper.QuitApplication(true);
        }

        /// <summary>
        /// Loads the scene for the game being rejoined. It waits one frame, reads GameId and sets
        /// jtype to TYPE_INVITE. Then it copies the background bundle progress to the slider every
        /// frame until loading is done, and only then picks the scene.
        /// </summary>
        private System.Collections.IEnumerator ToInGameIE()
        {
            yield return null;
            string game = (string)DataDispatchHelper.GetData("GameId");
            if (!this.isdestroyed)
            {
                DataDispatchHelper.SetData("jtype", DataDispatchHelper.JTYPE_TABLE.TYPE_INVITE);
            }
            while (!LoadAssetBundleBackground.Instance.isDone)
            {
                this.Slider.value = LoadAssetBundleBackground.Instance.progress_value;
                yield return null;
            }
            // A GameId not listed here loads no scene.
            switch (game)
            {
                case "TLMN":
                case "BIG2":
                    if (!this.isdestroyed)
                    {
                        LoadLevel("InGameTLMN");
                    }
                    break;

                case "POKER":
                case "GAOGAE":
                case "GAOGAE2":
                case "LIENG":
                case "LIENGMAU":
                    if (!this.isdestroyed)
                    {
                        // ISRECONNECT is set only for the Poker-family and XocDia scenes.
                        CacheDataHelper.ISRECONNECT = true;
                        this.LoadLevel("Poker");
                    }
                    break;

                case "MAUBINH":
                    if (!this.isdestroyed)
                    {
                        this.LoadLevel("MauBinh");
                    }
                    break;

                case "DUMMY":
                    if (!this.isdestroyed)
                    {
                        this.LoadLevel("Dummy");
                    }
                    break;

                case "XOCDIA":
                    if (!this.isdestroyed)
                    {
                        CacheDataHelper.ISRECONNECT = true;
                    }
                    this.LoadLevel("XocDia");
                    break;
            }
        }

        protected override void HideLoadingProgress(Dictionary<string, object> param)
        {
            base.HideLoadingProgress(param);
        }

        /// <summary>
        /// A successful auto-login fades to the lobby through ToLobbyTweenCallback.
        /// </summary>
        protected override void OnAutoLoginSuccess(Dictionary<string, object> param)
        {
            base.OnAutoLoginSuccess(param);
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            this.ienu = this.FadeScene(new TweenCallback(this.ToLobbyTweenCallback), end);
            this.ienus = new IEnumeratorS(this.ienu, end);
            this.RunViewScript(this.ienus, false);
        }

        protected override void OnApplicationQuit()
        {
            ClientHelper.UserInfo.ClearUserInfo();
            base.OnApplicationQuit();
        }

        protected override void OnReconnected(Dictionary<string, object> param)
        {
            base.OnReconnected(param);
            // The LGI3_Response is expected under this key. A null or empty GameId means the
            // player was not at a table, so the lobby is opened.
            LGI3_Response response = (LGI3_Response)param["LGI3_Response"];
            if (string.IsNullOrEmpty(response.GameId))
            {
                OnIEnumeratorEnd end = new OnIEnumeratorEnd();
                this.ienu = this.FadeScene(new TweenCallback(this.ToLobbyTweenCallback), end);
                this.ienus = new IEnumeratorS(this.ienu, end);
                this.RunViewScript(this.ienus, false);
            }
            else
            {
                // ToInGameIE reads GameId to pick the scene. It also replaces the jtype of 0 set
                // here with TYPE_INVITE while the view is alive.
                DataDispatchHelper.SetData("GameId", response.GameId);
                DataDispatchHelper.SetData("TableId", response.TableId);
                DataDispatchHelper.SetData("jtype", 0);
                OnIEnumeratorEnd end2 = new OnIEnumeratorEnd();
                this.ienu = this.FadeScene(new TweenCallback(this.ToInGameTweenCallback), end2);
                this.ienus = new IEnumeratorS(this.ienu, end2);
                this.RunViewScript(this.ienus, false);
            }
        }

        protected override void OpenLoadingProgress(Dictionary<string, object> param)
        {
            base.OpenLoadingProgress(param);
        }

        protected override void OpenReconnecting(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            // Shows a fixed message in LoadingText through the same one-frame coroutine that
            // UpdateLoadingMsg uses.
            this.ienu = this.SetLoadingMsg("Đang kết nối...", end);
            this.ienus = new IEnumeratorS(this.ienu, end);
            this.RunViewScript(this.ienus, false);
        }

        protected override void HideReconnecting(Dictionary<string, object> param)
        {
        }

        protected override void OpenRetryPopup(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            this.ienu = this.PopupRetryConnectIE(LangHelper.GetText("reconnect_retry"), end);
            this.ienus = new IEnumeratorS(this.ienu, end);
            this.RunViewScript(this.ienus, false);
        }

        /// <summary>
        /// Shows the retry popup only while the view exists, then ends after one frame.
        /// </summary>
        private IEnumerator PopupRetryConnectIE(string msg, OnIEnumeratorEnd end)
        {
            if (!this.isdestroyed)
            {
                this.PopupRetryConnect(msg);
            }
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Raised as a UI update when the version check fails. The OK button of its alert leads to
        /// the retry popup through UDT0Ok.
        /// </summary>
        private void OnUDT0Error(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            this.ienu = this.PopupUDT0Error(end);
            this.ienus = new IEnumeratorS(this.ienu, end);
            this.RunViewScript(this.ienus, false);
        }

        private IEnumerator PopupUDT0Error(OnIEnumeratorEnd end)
        {
            if (!this.isdestroyed)
            {
                PopupViewScript.GetInstance().ShowAlertPopup("Checking Version Fail", new OnButtonClick(this.UDT0Ok), "ok_default", -1, "", -1);
            }
            yield return null;
            end.OnEnd(this);
        }

        private void PopupRetryConnect(string msg)
        {
            // Confirming restarts the network through RetryConfirm; cancelling quits the
            // application.
            PopupViewScript.GetInstance().ShowFullPopup(msg, new OnButtonClick(this.RetryConfirm), new OnButtonClick(this.RetryCancel), "ok_default", "reconnect_cancel_btn", -1, "", -1);
        }

        private void RetryCancel()
        {
            AppFunctionHelper.QuitApplication(true);
        }

        /// <summary>
        /// Restarts the network. Any exception is only logged with its stack trace, and the splash
        /// stays as it was.
        /// </summary>
        private void RetryConfirm()
        {
            try
            {
                NetworkConnector.StartNetwork();
            }
            catch (Exception ex)
            {
                Logger.Log("SplashScript:", "Splash Script Exception:" + ex.StackTrace);
            }
        }

        private void UDT0Ok()
        {
            this.PopupRetryConnect("Do you want to retry?");
        }

        private void Update()
        {
            base.Update();
            // Every Escape press opens the quit confirmation. Confirming quits through GameQuit,
            // and the cancel button has no callback.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                PopupViewScript.GetInstance().ShowFullPopup(LangHelper.GetText("home_quit"), new OnButtonClick(this.GameQuit), null, "ok_default", "cancel_default", -1, "", -1);
            }
            // The check uses <=, so the last step may pass the cap slightly: 0.199 plus 0.0017
            // ends near 0.2007. DONE has no case here, so the slider stays where UpdateSplashState
            // put it.
            switch (this.curState)
            {
                case SplashState.SOCKET_INIT:
                    if (Slider.value <= PERCENT_SOCKET)
                        this.Slider.value += Time.deltaTime * PERCENT_PER_SEC;
                    break;

                case SplashState.UDT0:
                    if (Slider.value <= PERCENT_UDT0)
                        this.Slider.value += Time.deltaTime * PERCENT_PER_SEC;
                    break;

                case SplashState.ASSET_BUNDLE:
                    if (Slider.value <= PERCENT_ASSETBUNDLE)
                        this.Slider.value += Time.deltaTime * PERCENT_PER_SEC;
                    break;

                case SplashState.LOGIN:
                    if (Slider.value <= PERCENT_LOGIN)
                        this.Slider.value += Time.deltaTime * PERCENT_PER_SEC;
                    break;
                default:
                    break;
            }
        }

        private void UpdateLoadingMsg(Dictionary<string, object> param)
        {
            // Expects a string under "msg" in param.
            string mess = (string)param["msg"];
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            this.ienu = this.SetLoadingMsg(mess, end);
            this.ienus = new IEnumeratorS(this.ienu, end);
            this.RunViewScript(this.ienus, false);
        }

        private void UpdateSplashState(Dictionary<string, object> param)
        {
            // The state arrives as an int under "state" and is cast to SplashState.
            SplashState newState = (SplashState)((int)param["state"]);
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            this.ienu = this.UpdateSplashStateIE(newState, end);
            this.ienus = new IEnumeratorS(this.ienu, end);
            this.RunViewScript(this.ienus, false);
        }

        protected override void ToHomeScene(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            this.ienu = this.FadeScene(new TweenCallback(this.ToHomeSceneTweenCallback), end);
            this.ienus = new IEnumeratorS(this.ienu, end);
            this.RunViewScript(this.ienus, false);
        }

        /// <summary>
        /// The scene load is started as a coroutine, so LoadLevel runs one frame later and only if
        /// the view still exists.
        /// </summary>
        private void ToHomeSceneTweenCallback()
        {
            base.StartCoroutine(this.ToHomeSceneIE());
        }

        private IEnumerator ToHomeSceneIE()
        {
            yield return null;
            if (!this.isdestroyed)
            {
                this.LoadLevel("HomeScene");
            }
        }

        private void ToInGameTweenCallback()
        {
            base.StartCoroutine(this.ToInGameIE());
        }

        private void ToLobbyTweenCallback()
        {
            base.StartCoroutine(this.ToLobbyIE());
        }

        /// <summary>
        /// Sets FROMLOGIN and AUTO_LOGIN before MainGame is loaded, one frame after the callback.
        /// </summary>
        private System.Collections.IEnumerator ToLobbyIE()
        {
            yield return null;
            if (!this.isdestroyed)
            {
                ClientHelper.UserInfo.FROMLOGIN = true;
                CacheDataHelper.AUTO_LOGIN = true;
                this.LoadLevel("MainGame");
            }
        }

        /// <summary>
        /// Records the stage for Update. Of all the stages, only ASSET_BUNDLE starts any work
        /// besides moving the slider, and SOCKET_INIT leaves the slider untouched.
        /// </summary>
        private void UpdateSplashState(SplashState state)
        {
            this.curState = state;
            switch (state)
            {
                case SplashState.SOCKET_INIT:
                    break;

                case SplashState.UDT0:
                    Slider.value = PERCENT_SOCKET;
                    break;

                case SplashState.ASSET_BUNDLE:
                    Slider.value = PERCENT_UDT0;
                    StartAssetBundle();
                    break;

                case SplashState.LOGIN:
                    Slider.value = PERCENT_ASSETBUNDLE;
                    break;

                case SplashState.DONE:
                    // DONE fills the slider completely, and Update does not move it after that.
                    Slider.value = 1f;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Applies the stage change inside the one-frame coroutine pattern, so it runs through
        /// RunViewScript like the other updates.
        /// </summary>
        private IEnumerator UpdateSplashStateIE(SplashState state, OnIEnumeratorEnd end)
        {
            this.UpdateSplashState(state);
            yield return null;
            end.OnEnd(this);
        }

        private IEnumerator StartAssetBundleThread()
        {
            this.BundleText.gameObject.SetActive(true);
            this.BundleText.text = "(0 / 5)";
            string[] link = new string[] {
            "http://bundles.example/download/bundle/iCasinoHome_2.unity3d",
            "http://bundles.example/download/bundle/iCasinoLobby_2.unity3d",
            "http://bundles.example/download/bundle/iCasinoTLMN_2.unity3d",
            "http://bundles.example/download/bundle/iCasinoPoker_2.unity3d",
            "http://bundles.example/download/bundle/iCasinoMauBinh_2.unity3d"
            };
            int[] version_id = new int[] { 1, 1, 1, 1, 1 };
            int total = link.Length;
            for (int i = 0; i < link.Length; i++)
            {
                int order = i + 1;

                this.BundleText.text = "(" + order + " / 5)";

                string link1 = link[i];

                if (link1.Length > 0)
                {
                    print(link1);
                    WWW www = WWW.LoadFromCacheOrDownload(link1, version_id[i]);
                    while (!www.isDone)
                    {

                        this.BundleText.text = "(" + order + " / 5) " + Mathf.RoundToInt(www.progress * 100f) + "%";
                        yield return null;
                    }
                    if (www.error == null || www.error.Length <= 0)
                    {
                        AssetBundle bundle = null;

                        bundle = www.assetBundle;
                        bundle.LoadAll();
                    }
                    else if (www.error != null)
                    {
                        NGUIDebug.Log(www.error);
                    }
                }
            }

            this.BundleText.gameObject.SetActive(false);
            this.Controller.OnHandleEvent("AssetBundleDone", null);
        }

        private void StartAssetBundle()
        {
            // The dispatched bundle URL is used only when it names an AssetBundle_XocDia file;
            // otherwise a fixed URL is used.
            string link = (string)DataDispatchHelper.GetData(DataDispatchHelper.BUNDLE_URL);

            if (link == null || link.Contains("AssetBundle_XocDia") == false)
            {
                link = "http://203.0.113.10/AssetBundle_XocDia_0904_Android.unity3d";
            }
            LoadAssetBundleBackground.Instance.LoadAssetBundle(link);

            // AssetBundleDone is raised right after the load starts, not when it finishes.
            // ToInGameIE is what waits for the load to complete.
            this.Controller.OnHandleEvent("AssetBundleDone", null);
        }

        /// <summary>
        /// Runs the callback at once when the view exists; no tween is played here. It then ends
        /// after one frame. The callbacks passed in start the scene-loading coroutines.
        /// </summary>
        private System.Collections.IEnumerator FadeScene(TweenCallback callback, OnIEnumeratorEnd end)
        {
            if (!this.isdestroyed)
            {
                callback();
            }
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Sets LoadingText only while the view exists, then ends after one frame.
        /// </summary>
        private IEnumerator SetLoadingMsg(string msg, OnIEnumeratorEnd end)
        {
            if (!this.isdestroyed)
            {
                this.LoadingText.text = msg;
            }
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Copies the CELLID, LAC, MCC, MNC and MAC address values from the plugin component
        /// fetched in Awake into ClientHelper.HardWare.
        /// </summary>
        private void SetSimInfo(Dictionary<string, object> param)
        {
            ClientHelper.HardWare.CELLID = this.viberPlugin.GetCellID();
            ClientHelper.HardWare.LAC = this.viberPlugin.GetLac();
            ClientHelper.HardWare.MCC = this.viberPlugin.GetMCC();
            ClientHelper.HardWare.MNC = this.viberPlugin.GetMNC();
            ClientHelper.HardWare.MACADDRESS = this.viberPlugin.GetMacAddress();
        }
    }
}
