/*
 * Drives the splash scene's startup. It initializes the client helpers, registers wire serializers
 * for protocol data types and starts the network, then moves the view through the UDT0,
 * ASSET_BUNDLE, LOGIN and DONE splash states. Control passes from the network Ready message to a
 * UDT0 client-info request, from a successful reply to asset bundle loading, and from
 * AssetBundleDone to auto-login, the home scene or a reconnect notice. The isReconnecting and
 * isAssetBundleDone flags and the stored LGI3 response are shared by AssetBundleDone and
 * HandleNetworkReconnected, so a reconnect is reported whichever of those two events comes first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameProtocol;
using Model.Interface;
using Model.Broadcast;
using Model.Helper;
using Model.Listener;
using GameProtocol.LGI;
using Network;
using System.Reflection;
using System;
using System.Linq;

namespace Controller
{
    /// <summary>
    /// Scene controller for the splash screen. It talks to its view only through View.OnUpdateUI,
    /// passing a command string and an optional parameter dictionary, and listens both to network
    /// messages and to APP broadcast messages.
    /// </summary>
    public class SplashController : SceneController
    {
        public static readonly string TAG = "SplashController: ";
        
        private FacebookHelper FB;

        /// <summary>
        /// Set by a RequestUpdate app message and cleared each time a fresh UDT0 request is sent.
        /// AssetBundleDone reads it to choose between the reconnect path and the login-or-home
        /// path.
        /// </summary>
        private bool isReconnecting = false;
        /// <summary>
        /// Becomes true the first time AssetBundleDone runs and is never cleared in this class.
        /// After that, HandleNetworkReconnected reports a reconnect at once instead of leaving it
        /// for AssetBundleDone.
        /// </summary>
        private bool isAssetBundleDone = false;

        /// <summary>
        /// Holds the latest LGI3 response from HandleNetworkReconnected and stays null until a
        /// reconnect happens. AssetBundleDone only reports a reconnect when this is set.
        /// </summary>
        private LGI3_Response response;

        public SplashController() : base()
        {

        }

        /// <summary>
        /// Runs the startup sequence in a fixed order: base setup, APP broadcast subscription,
        /// helper initialization, the SetSimInfo view update, serializer registration and the
        /// AssetBundleDone handler. The network starts last, so its messages can only arrive once
        /// all of these are in place.
        /// </summary>
        public override void StartController(IView view)
        {
            base.StartController(view);
            // Subscribing here lets CheckUpdate and RequestUpdate broadcasts reach
            // HandleAppMessage. OnDestroy removes the subscription again.
            BroadcastReceiver.Instance.AddMessenger(MessageCode.APP, this);
            FB = FacebookHelper.Instance;
            ClientHelper.InitHelper();
            LangHelper.InitHelper();
            SettingHelper.Instance.InitHelper();
            Game.Model.Invoker.Function.Distributor.OnCreate();
            CacheDataHelper.InitCacheDataInfo();
            DNSHelper.InitHelper();
            View.OnUpdateUI("SetSimInfo", null);
            // Serializers are registered before StartNetwork, so payloads of these types can be
            // mapped to their classes from the first network message onward.
            RegisterPhotonObject();
            // AssetBundleDone is the next step after the view enters the ASSET_BUNDLE state. It
            // decides between reconnect, auto-login and the home scene.
            RegisterEventHandler(AssetBundleDone);
            // The Ready message that follows arrives in HandleNetworkMessage, which sends the UDT0
            // request.
            NetworkConnector.StartNetwork();
        }

        /// <summary>
        /// Each call pairs a protocol type with the byte register from its GetByteRegister and its
        /// static Serialize and Deserialize methods. NetworkConnector can then encode and decode
        /// that type as a custom Photon object. The calls are grouped by protocol namespace:
        /// Profile and CMN first, then SBI, PRX, GME, PKR, MSG, PAY, EVN and FRI.
        /// </summary>
        private void RegisterPhotonObject()
        {
            NetworkConnector.RegisterPhotonObject(typeof(Profile), Profile.GetByteRegister(), Profile.Serialize, Profile.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.CMN.CMN3_Response.Game), GameProtocol.CMN.CMN3_Response.Game.GetByteRegister(), GameProtocol.CMN.CMN3_Response.Game.Serialize, GameProtocol.CMN.CMN3_Response.Game.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.SBI.BlindLevel), GameProtocol.SBI.BlindLevel.GetByteRegister(), GameProtocol.SBI.BlindLevel.Serialize, GameProtocol.SBI.BlindLevel.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.SBI.Table), GameProtocol.SBI.Table.GetByteRegister(), GameProtocol.SBI.Table.Serialize, GameProtocol.SBI.Table.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.SBI.SBI2_TLN_Response.Time), GameProtocol.SBI.SBI2_TLN_Response.Time.GetByteRegister(), GameProtocol.SBI.SBI2_TLN_Response.Time.Serialize, GameProtocol.SBI.SBI2_TLN_Response.Time.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.SBI.SBI5_TLN_Response.User), GameProtocol.SBI.SBI5_TLN_Response.User.GetByteRegister(), GameProtocol.SBI.SBI5_TLN_Response.User.Serialize, GameProtocol.SBI.SBI5_TLN_Response.User.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.SBI.SBI5_TLN_Response.Player), GameProtocol.SBI.SBI5_TLN_Response.Player.GetByteRegister(), GameProtocol.SBI.SBI5_TLN_Response.Player.Serialize, GameProtocol.SBI.SBI5_TLN_Response.Player.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.SBI.Time), GameProtocol.SBI.Time.GetByteRegister(), GameProtocol.SBI.Time.Serialize, GameProtocol.SBI.Time.Deserialize);

            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PRX.ExchangeCate), GameProtocol.PRX.ExchangeCate.GetByteRegister(), GameProtocol.PRX.ExchangeCate.Serialize, GameProtocol.PRX.ExchangeCate.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PRX.ExItem), GameProtocol.PRX.ExItem.GetByteRegister(), GameProtocol.PRX.ExItem.Serialize, GameProtocol.PRX.ExItem.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PRX.PRX_ANNSDETAIL_Response.Talking), GameProtocol.PRX.PRX_ANNSDETAIL_Response.Talking.GetByteRegister(), GameProtocol.PRX.PRX_ANNSDETAIL_Response.Talking.Serialize, GameProtocol.PRX.PRX_ANNSDETAIL_Response.Talking.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PRX.Event), GameProtocol.PRX.Event.GetByteRegister(), GameProtocol.PRX.Event.Serialize, GameProtocol.PRX.Event.Deserialize);
            
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PRX.TopCate), GameProtocol.PRX.TopCate.GetByteRegister(), GameProtocol.PRX.TopCate.Serialize, GameProtocol.PRX.TopCate.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PRX.PlayerTop), GameProtocol.PRX.PlayerTop.GetByteRegister(), GameProtocol.PRX.PlayerTop.Serialize, GameProtocol.PRX.PlayerTop.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PRX.PRX_CashoutHistory_Response.ExItemHistory), GameProtocol.PRX.PRX_CashoutHistory_Response.ExItemHistory.GetByteRegister(), GameProtocol.PRX.PRX_CashoutHistory_Response.ExItemHistory.Serialize, GameProtocol.PRX.PRX_CashoutHistory_Response.ExItemHistory.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PRX.Cate), GameProtocol.PRX.Cate.GetByteRegister(), GameProtocol.PRX.Cate.Serialize, GameProtocol.PRX.Cate.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PRX.Annoucement), GameProtocol.PRX.Annoucement.GetByteRegister(), GameProtocol.PRX.Annoucement.Serialize, GameProtocol.PRX.Annoucement.Deserialize);
            
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PRX.PlayerTop), GameProtocol.PRX.PlayerTop.GetByteRegister(), GameProtocol.PRX.PlayerTop.Serialize, GameProtocol.PRX.PlayerTop.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PRX.TopCate), GameProtocol.PRX.TopCate.GetByteRegister(), GameProtocol.PRX.TopCate.Serialize, GameProtocol.PRX.TopCate.Deserialize);

            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.GME.GME3_Response.PlayerInfo), GameProtocol.GME.GME3_Response.PlayerInfo.GetByteRegister(), GameProtocol.GME.GME3_Response.PlayerInfo.Serialize, GameProtocol.GME.GME3_Response.PlayerInfo.Deserialize);

            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PKR.SBI2_PKR_Response.Time), GameProtocol.PKR.SBI2_PKR_Response.Time.GetByteRegister(), GameProtocol.PKR.SBI2_PKR_Response.Time.Serialize, GameProtocol.PKR.SBI2_PKR_Response.Time.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PKR.SBI5_PKR_Response.Player), GameProtocol.PKR.SBI5_PKR_Response.Player.GetByteRegister(), GameProtocol.PKR.SBI5_PKR_Response.Player.Serialize, GameProtocol.PKR.SBI5_PKR_Response.Player.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PKR.SBI5_PKR_Response.User), GameProtocol.PKR.SBI5_PKR_Response.User.GetByteRegister(), GameProtocol.PKR.SBI5_PKR_Response.User.Serialize, GameProtocol.PKR.SBI5_PKR_Response.User.Deserialize);

            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PKR.PKR1_Push.Player), GameProtocol.PKR.PKR1_Push.Player.GetByteRegister(), GameProtocol.PKR.PKR1_Push.Player.Serialize, GameProtocol.PKR.PKR1_Push.Player.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PKR.PKR2_Push.Player), GameProtocol.PKR.PKR2_Push.Player.GetByteRegister(), GameProtocol.PKR.PKR2_Push.Player.Serialize, GameProtocol.PKR.PKR2_Push.Player.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PKR.PKR4_Push.Player), GameProtocol.PKR.PKR4_Push.Player.GetByteRegister(), GameProtocol.PKR.PKR4_Push.Player.Serialize, GameProtocol.PKR.PKR4_Push.Player.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PKR.PKR7_Push.Player), GameProtocol.PKR.PKR7_Push.Player.GetByteRegister(), GameProtocol.PKR.PKR7_Push.Player.Serialize, GameProtocol.PKR.PKR7_Push.Player.Deserialize);

            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PKR.PKR7_Push.Layer), GameProtocol.PKR.PKR7_Push.Layer.GetByteRegister(), GameProtocol.PKR.PKR7_Push.Layer.Serialize, GameProtocol.PKR.PKR7_Push.Layer.Deserialize);
            
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PKR.PKR10_Response.PlayerResult), GameProtocol.PKR.PKR10_Response.PlayerResult.GetByteRegister(), GameProtocol.PKR.PKR10_Response.PlayerResult.Serialize, GameProtocol.PKR.PKR10_Response.PlayerResult.Deserialize);

            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.GME.MagicTool), GameProtocol.GME.MagicTool.GetByteRegister(), GameProtocol.GME.MagicTool.Serialize, GameProtocol.GME.MagicTool.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.GME.EventInGame), GameProtocol.GME.EventInGame.GetByteRegister(), GameProtocol.GME.EventInGame.Serialize, GameProtocol.GME.EventInGame.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.GME.GME10_Push.GME10PlayerFrom), GameProtocol.GME.GME10_Push.GME10PlayerFrom.GetByteRegister(), GameProtocol.GME.GME10_Push.GME10PlayerFrom.Serialize, GameProtocol.GME.GME10_Push.GME10PlayerFrom.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.MSG.Chat), GameProtocol.MSG.Chat.GetByteRegister(), GameProtocol.MSG.Chat.Serialize, GameProtocol.MSG.Chat.Deserialize);

            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PAY.PAY0_Response.InfoPayCate), GameProtocol.PAY.PAY0_Response.InfoPayCate.GetByteRegister(), GameProtocol.PAY.PAY0_Response.InfoPayCate.Serialize, GameProtocol.PAY.PAY0_Response.InfoPayCate.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PAY.PAY1_Response.InfoPay), GameProtocol.PAY.PAY1_Response.InfoPay.GetByteRegister(), GameProtocol.PAY.PAY1_Response.InfoPay.Serialize, GameProtocol.PAY.PAY1_Response.InfoPay.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PAY.PAY2_Response.Package), GameProtocol.PAY.PAY2_Response.Package.GetByteRegister(), GameProtocol.PAY.PAY2_Response.Package.Serialize, GameProtocol.PAY.PAY2_Response.Package.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PAY.PAY8_Response.CashInType), GameProtocol.PAY.PAY8_Response.CashInType.GetByteRegister(), GameProtocol.PAY.PAY8_Response.CashInType.Serialize, GameProtocol.PAY.PAY8_Response.CashInType.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PAY.PAY9_Response.Record), GameProtocol.PAY.PAY9_Response.Record.GetByteRegister(), GameProtocol.PAY.PAY9_Response.Record.Serialize, GameProtocol.PAY.PAY9_Response.Record.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.PAY.PAY12_Response.Card), GameProtocol.PAY.PAY12_Response.Card.GetByteRegister(), GameProtocol.PAY.PAY12_Response.Card.Serialize, GameProtocol.PAY.PAY12_Response.Card.Deserialize);


            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.EVN.EventDay), GameProtocol.EVN.EventDay.GetByteRegister(), GameProtocol.EVN.EventDay.Serialize, GameProtocol.EVN.EventDay.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.EVN.EVN1_Response.SpinData), GameProtocol.EVN.EVN1_Response.SpinData.GetByteRegister(), GameProtocol.EVN.EVN1_Response.SpinData.Serialize, GameProtocol.EVN.EVN1_Response.SpinData.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.EVN.Mission), GameProtocol.EVN.Mission.GetByteRegister(), GameProtocol.EVN.Mission.Serialize, GameProtocol.EVN.Mission.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.EVN.FreeCoin), GameProtocol.EVN.FreeCoin.GetByteRegister(), GameProtocol.EVN.FreeCoin.Serialize, GameProtocol.EVN.FreeCoin.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.EVN.SuKienKhungGame), GameProtocol.EVN.SuKienKhungGame.GetByteRegister(), GameProtocol.EVN.SuKienKhungGame.Serialize, GameProtocol.EVN.SuKienKhungGame.Deserialize);
            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.EVN.EVN1_Push.EventPush), GameProtocol.EVN.EVN1_Push.EventPush.GetByteRegister(), GameProtocol.EVN.EVN1_Push.EventPush.Serialize, GameProtocol.EVN.EVN1_Push.EventPush.Deserialize);

            NetworkConnector.RegisterPhotonObject(typeof(GameProtocol.FRI.FRI0_Response.Friend), GameProtocol.FRI.FRI0_Response.Friend.GetByteRegister(), GameProtocol.FRI.FRI0_Response.Friend.Serialize, GameProtocol.FRI.FRI0_Response.Friend.Deserialize);
        }

        private Type[] GetTypesInNamespace(Assembly assembly, string nameSpace)
        {
            return assembly.GetTypes().Where(t => String.Equals(t.Namespace, nameSpace, StringComparison.Ordinal)).ToArray();
        }

        /// <summary>
        /// The base class handles every message first. Only Ready gets extra handling here: it
        /// starts the UDT0 exchange. All other types get only the base handling.
        /// </summary>
        public override void HandleNetworkMessage(MessageType Type, object Msg)
        {
            base.HandleNetworkMessage(Type, Msg);
            switch (Type)
            {
                case MessageType.Ready:
                    RequestUDT0SendClientInfo();
                    break;

                default:
                    break;
            }
        }
        
        /// <summary>
        /// Handles APP broadcast messages. It does not call the base implementation.
        /// </summary>
        public override void HandleAppMessage(MessageType Type, object Msg)
        {
            switch (Type)
            {
                case MessageType.CheckUpdate:
                    // CheckUpdate carries a UDT0_Response that is already built. It gets the same
                    // handling as UDT0HandleResponse: on a nonzero ErrorCode the view shows the
                    // UDT0 error, otherwise the app-function flag and bundle URL are stored before
                    // moving to ASSET_BUNDLE.
                    GameProtocol.UDT.UDT0_Response response = (GameProtocol.UDT.UDT0_Response)Msg;
                    if (response.ErrorCode != 0)
                    {
                        View.OnUpdateUI("OnUDT0Error", null);
                    }
                    else
                    {
                        DataDispatchHelper.SetData(DataDispatchHelper.APP_FUNCTION, response.IsAppFullFunction);
                        DataDispatchHelper.SetData(DataDispatchHelper.BUNDLE_URL, response.BundleUrl);
                        UpdateSplashState(global::View.SplashState.ASSET_BUNDLE);
                    }
                    break;
                case MessageType.RequestUpdate:
                    // Marks the session as reconnecting before the view returns to the UDT0 state.
                    // The next AssetBundleDone will then report the reconnect instead of logging
                    // in. A later Ready message would clear this flag again through
                    // RequestUDT0SendClientInfo.
                    isReconnecting = true;
                    UpdateSplashState(global::View.SplashState.UDT0);
                    
                    break;
                default:
                break;
            }
        }

        private void HandleSetInitListener()
        {
        }

        /// <summary>
        /// Logs in with the username and password stored in ClientHelper.UserInfo. AssetBundleDone
        /// only calls this when both values are non-empty. The view shows the LOGIN state and a
        /// localized message while the LGI0 request is pending.
        /// </summary>
        protected override void AutoLogin()
        {
            UpdateSplashState(global::View.SplashState.LOGIN);
            UpdateLoadingMsg(LangHelper.GetText("splash_loging_in"));
            // The same listener object is passed to SendOperation, and its hash code is sent as
            // SenderId. LGI0HandleResponse receives the reply.
            DataListener listener = new DataListener(LGI0HandleResponse);
            GameProtocol.LGI.LGI0_Request request = new GameProtocol.LGI.LGI0_Request()
            {
                Username = ClientHelper.UserInfo.UNAME,
                Password = ClientHelper.UserInfo.PASSWORD,
                SenderId = listener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, listener);
        }

        /// <summary>
        /// Reverses the subscriptions made in StartController. It removes this controller's
        /// messengers and its APP broadcast registration after the base teardown.
        /// </summary>
        public override void OnDestroy(Dictionary<string, object> param)
        {
            base.OnDestroy(param);
            RemoveMessenger();
            BroadcastReceiver.Instance.RemoveMessenger(MessageCode.APP, this);
        }

        /// <summary>
        /// Decides where the splash screen goes once the asset bundles are ready. Reconnecting
        /// takes priority. Otherwise stored credentials trigger auto-login, and anything else goes
        /// to the home scene. For example, with isReconnecting false, a stored username and a null
        /// password, the second test fails and LoadHomeScene runs.
        /// </summary>
        private void AssetBundleDone(Dictionary<string, object> param)
        {
            // Set before the branch, so a reconnect that arrives later is reported straight away
            // by HandleNetworkReconnected.
            isAssetBundleDone = true;
            if (isReconnecting)
            {
                // If no LGI3 response has arrived yet, nothing happens here.
                // HandleNetworkReconnected reports the reconnect when the response comes, because
                // isAssetBundleDone is already true.
                if (response != null)
                {
                    UpdateSplashState(global::View.SplashState.DONE);
                    View.OnUpdateUI("HideReconnecting", null);
                    Dictionary<string, object> param1 = new Dictionary<string, object>();
                    param1["LGI3_Response"] = response;
                    // The LGI3 response is passed to the view under the key "LGI3_Response".
                    // HandleNetworkReconnected uses the same key.
                    View.OnUpdateUI("OnReconnected", param1);
                }
            }
            else if (!string.IsNullOrEmpty(ClientHelper.UserInfo.UNAME) && !string.IsNullOrEmpty(ClientHelper.UserInfo.PASSWORD))
            {
                AutoLogin();
            }
            else
            {
                LoadHomeScene();
            }
        }

        /// <summary>
        /// Ends the splash flow without logging in: it sets DONE and then tells the view to open
        /// the home scene.
        /// </summary>
        private void LoadHomeScene()
        {
            UpdateSplashState(global::View.SplashState.DONE);
            View.OnUpdateUI("ToHomeScene", null);
        }

        /// <summary>
        /// Wraps the text under the key "msg" for the view's UpdateLoadingMsg command.
        /// </summary>
        void UpdateLoadingMsg(string msg)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("msg", msg);
            View.OnUpdateUI("UpdateLoadingMsg", param);
        }

        /// <summary>
        /// Wraps the state under the key "state" for the view's UpdateSplashState command. Every
        /// splash state change in this class goes through this method.
        /// </summary>
        void UpdateSplashState(global::View.SplashState state)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("state", state);
            View.OnUpdateUI("UpdateSplashState", param);
        }

        /// <summary>
        /// Sends the client's software, language and hardware details as a UDT0 request.
        /// UDT0HandleResponse handles the reply.
        /// </summary>
        void RequestUDT0SendClientInfo()
        {
            UpdateSplashState(global::View.SplashState.UDT0);
            // Clearing the flag here means a normal Ready cycle leads to login or home after the
            // bundles load, even if a RequestUpdate came earlier.
            isReconnecting = false;
            UpdateLoadingMsg(LangHelper.GetText("splash_checking"));
            DataListener listener = new DataListener(UDT0HandleResponse);
            GameProtocol.UDT.UDT0_Request request = new GameProtocol.UDT.UDT0_Request()
            {
                Version = ClientHelper.SoftWare.VERSION,
                Channel = ClientHelper.SoftWare.CHANNEL,
                Language = LangHelper.LANG,
                CellId = ClientHelper.HardWare.CELLID,
                DeviceName = ClientHelper.HardWare.DEVICE,
                Imei = ClientHelper.HardWare.IMEI,
                Lac = ClientHelper.HardWare.LAC,
                MacAddr = ClientHelper.HardWare.MACADDRESS,
                Mcc = ClientHelper.HardWare.MCC,
                Mnc = ClientHelper.HardWare.MNC,
                Platform = ClientHelper.HardWare.PLATFORM,
                Utm_Medium = ClientHelper.SoftWare.UTM_MEDIUM,
                Utm_Campaign = string.Empty,
                Utm_Content = string.Empty,
                Utm_Term = string.Empty,
                SenderId = listener.GetHashCode(),
            };
            NetworkConnector.SendOperation(request, listener);
        }

        /// <summary>
        /// Builds the response from the raw data dictionary. A nonzero ErrorCode shows the UDT0
        /// error and leaves the splash state unchanged. On success, the app-function flag and
        /// bundle URL are stored through DataDispatchHelper before the state changes to
        /// ASSET_BUNDLE.
        /// </summary>
        void UDT0HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            GameProtocol.UDT.UDT0_Response response = new GameProtocol.UDT.UDT0_Response(data);
            if (response.ErrorCode != 0)
            {
                View.OnUpdateUI("OnUDT0Error", null);
            }
            else
            {
                DataDispatchHelper.SetData(DataDispatchHelper.APP_FUNCTION, response.IsAppFullFunction);
                DataDispatchHelper.SetData(DataDispatchHelper.BUNDLE_URL, response.BundleUrl);
                UpdateSplashState(global::View.SplashState.ASSET_BUNDLE);
            }
        }

        /// <summary>
        /// Starts the Facebook login through FacebookHelper and then yields once.
        /// LGI0HandleResponse runs it through MonoBehaviourHelper.
        /// </summary>
        IEnumerator FBRequestLogin()
        {
            FacebookHelper.Instance.LoginFB((result) =>
            {
            });
            yield return null;
        }

        /// <summary>
        /// Handles the LGI0 auto-login reply. DONE is set before the error check, so the splash
        /// screen finishes on both paths. A nonzero ErrorCode sends the user to the home scene
        /// instead of showing an error.
        /// </summary>
        void LGI0HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            UpdateSplashState(global::View.SplashState.DONE);
            GameProtocol.LGI.LGI0_Response response = new GameProtocol.LGI.LGI0_Response(data);
            if (response.ErrorCode != 0)
            {
                View.OnUpdateUI("ToHomeScene", null);
            }
            else
            {
                // The session id and the two cash balances come from the response. The username,
                // display name, password and login type come from the stored user info.
                CacheUserInfo(ClientHelper.UserInfo.UNAME, ClientHelper.UserInfo.DISPLAY_NAME, ClientHelper.UserInfo.PASSWORD, response.SessionId, ClientHelper.UserInfo.LOGIN_TYPE, response.CashGold, response.CashSilver);
                View.OnUpdateUI("OnAutoLoginSuccess", null);
                // Facebook accounts also start a Facebook login after the game login succeeds,
                // through the FBRequestLogin enumerator.
                if (ClientHelper.UserInfo.LOGIN_TYPE == ClientHelper.UserInfo.LoginType.FACEBOOK)
                {
                    MonoBehaviourHelper.Instance.ExecuteIEnumerator(FBRequestLogin());
                }
            }
        }

        /// <summary>
        /// Stores the LGI3 response before the check. If the bundles are not done yet,
        /// AssetBundleDone reports it later, as long as isReconnecting is still set. If they are
        /// done, the view hides the reconnecting notice and gets the response at once.
        /// </summary>
        protected override void HandleNetworkReconnected(object Msg)
        {
            response = (LGI3_Response)Msg;
            if (isAssetBundleDone)
            {
                View.OnUpdateUI("HideReconnecting", null);
                UpdateSplashState(global::View.SplashState.DONE);
                Dictionary<string, object> param = new Dictionary<string, object>();
                param["LGI3_Response"] = response;
                View.OnUpdateUI("OnReconnected", param);
            }
        }
    }
}
