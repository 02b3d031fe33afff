/*
 * Drives the login scene. On start it subscribes to app-wide broadcasts, opens the network
 * connection if none is up, and registers the login and PAY0 requests as event handlers. A login
 * sends an LGI0 request whose reply comes back to LGI0HandleResponse. That method reports failure
 * or success to the view through OnUpdateUI keys. OnDestroy removes the subscriptions again.
 */
using System.Collections;
using System.Collections.Generic;
using GameProtocol.LGI;
using GameProtocol.PAY;
using Model.Broadcast;
using Model.Helper;
using Model.Listener;
using Model.Object;
using Network;
using UnityEngine;

namespace Controller
{
    public class XocDiaLoginController : SceneController
    {
        /// <summary>
        /// Copied from the request parameters in RequestLGI0Login and read back by LoginSuccess and
        /// RegisterSuccess, so they hold the last attempted credentials.
        /// </summary>
        private string CacheUname;
        private string CachePass;
        private ClientHelper.UserInfo.LoginType loginType;

        public XocDiaLoginController()
        {
        }

        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            BroadcastReceiver.Instance.AddMessenger(MessageCode.APP, this);

            // Host and start are set only when no connection exists; an already connected network
            // keeps its current host.
            if (!NetworkConnector.IsNetworkConnected())
            {
                NetworkConnector.SetServerHost("10.68.68.46", 4654, "ServerPoker");
                NetworkConnector.StartNetwork();
            }

            RegisterEventHandler(RequestLGI0Login);
            RegisterEventHandler(FakeRequest);
        }



        
        private void FakeRequest(Dictionary<string, object> param)
        {
            DataListener CallBack = new DataListener(FakeResponse);
            PAY0_Request request = new PAY0_Request {SenderId = CallBack.GetHashCode()};
            
            NetworkConnector.SendOperation(request, CallBack);
        }

        private void FakeResponse(string coderun, Dictionary<byte, object> data)
        {
           
        }

        public void FakeLogin()
        {
            View.OnUpdateUI("LoginSuccess", null);
        }


        public override void HandlePush(string coderun, Dictionary<byte, object> Data)
        {
        }

        public override void HandleNetworkMessage(MessageType Type, object Msg)
        {
            base.HandleNetworkMessage(Type, Msg);
            Debug.Log("HomeController: HandleNetworkMessage: type = " + Type);
            switch (Type)
            {
                case MessageType.Ready:
                    break;
            }
        }
        
          
        public override void HandleAppMessage(MessageType Type, object Msg)
        {
            switch (Type)
            {
                case MessageType.ChangeLanguage:
                    // The second param in msg is 0: for lobby, 1: for login
                    var msg = (int) Msg;
                    if (msg == 1)
                    {
                        OnChangeLanguage();
                    }
                    break;
            }
        }
        
        private void OnChangeLanguage()
        {
            View.OnUpdateUI("OnChangeLanguage", null);
        }

        public override void OnDestroy(Dictionary<string, object> param)
        {
            // Base cleanup runs first, then the messenger, the LGI push registration and the APP
            // subscription from StartController are removed.
            base.OnDestroy(param);
            RemoveMessenger();
            RemovePushController(GameConfig.RequestCode.LGI, this);
            BroadcastReceiver.Instance.RemoveMessenger(MessageCode.APP, this);
        }

        private void LoginFail(string msg)
        {
            var data = new Dictionary<string, object>();
            data.Add("msg", msg);
            View.OnUpdateUI("OnLoginFail", data);
        }
        
        private void LoginSuccess()
        {
            var data = new Dictionary<string, object>();
            data["uname"] = CacheUname;
            View.OnUpdateUI("OnLoginSuccessful", data);
        }
        
        private void RegisterSuccess(string msg)
        {
            var data = new Dictionary<string, object>();
            data.Add("msg", msg);
            data.Add("uname", CacheUname);
            data.Add("pass", CachePass);
            View.OnUpdateUI("OnRegisterSuccessful", data);
        }
        
        /// <summary>
        /// param must hold values under "uname" and "pass"; a missing key throws
        /// KeyNotFoundException before anything is cached or sent.
        /// </summary>
        public void RequestLGI0Login(Dictionary<string, object> param)
        {
            DataListener CallBack = new DataListener(LGI0HandleResponse);
            
            // The listener's hash code goes out as SenderId, and the same listener instance is
            // handed to SendOperation with the request.
            LGI0_Request request = new LGI0_Request
            {
                Username = (string) param["uname"],
                Password = (string) param["pass"],
                SenderId = CallBack.GetHashCode()
            };

            // Cached before any reply arrives, so a failed attempt still replaces the previous
            // values.
            CacheUname = (string) param["uname"];
            CachePass = (string) param["pass"];

            NetworkConnector.SendOperation(request, CallBack);
        }

        private void LGI0HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            LGI0_Response response = new LGI0_Response(data);
           
            // Any non-zero ErrorCode counts as failure and passes the server's ErrorMsg to the
            // view; zero falls through to LoginSuccess.
            if (response.ErrorCode != 0)
            {
                LoginFail(response.ErrorMsg);
                return;
            }

            
            this.LoginSuccess();
        }

        /// <summary>
        /// Stores the cached username in the shared ClientHelper.UserInfo, waits one frame, then
        /// reports completion with View, which must be a MonoBehaviour for the cast to work.
        /// </summary>
        private IEnumerator UpdateUser(OnIEnumeratorEnd onEnd)
        {
            Debug.LogError("HAHAHAh");
            ClientHelper.UserInfo.UNAME = CacheUname;
            yield return null;
            onEnd.OnEnd((MonoBehaviour) View);
        }
    }
}
