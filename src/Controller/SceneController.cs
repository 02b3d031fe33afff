/*
 * Base for scene controllers that react to connection state. On start it subscribes to network
 * broadcasts, and each of five network message types goes to a virtual handler that mostly tells
 * the view to show or hide the reconnect and retry UI. On a lost session it either logs in again
 * with the cached username and password, storing the new session id and cash balances, or sends
 * the view to the home scene. OnDestroy marks the controller destroyed and unsubscribes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameProtocol;
using GameProtocol.LGI;
using Model.Broadcast;
using Model.Helper;
using Model.Interface;
using Model.Listener;
using Network;

namespace Controller
{
	public class SceneController : UIController
	{
        public SceneController()
        {
  
        }

		public override void StartController (IView view)
		{
			base.StartController (view);
            RegisterMessenger();
		}

        #region Network Message Handler
        /// <summary>
        /// The base method is empty, and message types other than these five fall through the
        /// switch and are ignored. Derived classes can change behaviour per type by overriding the
        /// virtual handlers below.
        /// </summary>
        public override void HandleNetworkMessage(MessageType Type, object Msg)
        {
            base.HandleNetworkMessage(Type, Msg);
            Debug.Log("UIController: HandleNetworkMessage");
			switch (Type) {
                case MessageType.Disconnect:
                    Debug.Log("UIController: HandleNetworkMessage: Disconnect - " + GetType().Name);
					HandleNetworkDisconnect(Msg);
					break;
                case MessageType.Ready:
                    Debug.Log("UIController: HandleNetworkMessage: Ready - " + GetType().Name);
					HandleNetworkReady(Msg);
					break;
                case MessageType.Death:
                    Debug.Log("UIController: HandleNetworkMessage: Death - " + GetType().Name);
					HandleNetworkDeath(Msg);
					break;
                case MessageType.Reconnected:
                    Debug.Log("UIController: HandleNetworkMessage: Reconnected - " + GetType().Name);
                    HandleNetworkReconnected(Msg);
					break;
                case MessageType.LostSession:
                    Debug.Log("UIController: HandleNetworkMessage: LostSession - " + GetType().Name);
                    HandleNetworkLostSession(Msg);
					break;
			}
        }

        protected virtual void HandleNetworkDisconnect(object Msg)
        {
            View.OnUpdateUI("OpenReconnecting", null);   
        }

        protected virtual void HandleNetworkReady(object Msg)
        {

        }

        protected virtual void HandleNetworkDeath(object Msg)
        {
            View.OnUpdateUI("HideReconnecting", null);
            View.OnUpdateUI("OpenRetryPopup", null);
        }

        protected virtual void HandleNetworkReconnected(object Msg)
        {
            View.OnUpdateUI("HideReconnecting", null);
            Dictionary<string, object> param = new Dictionary<string, object>();
            // Msg must be an LGI3_Response or null, because any other object throws
            // InvalidCastException here. The view reads it under the key "LGI3_Response".
            param["LGI3_Response"] = (LGI3_Response)Msg;
            View.OnUpdateUI("OnReconnected", param);
        }

        protected virtual void HandleNetworkLostSession(object Msg)
        {
            View.OnUpdateUI("HideReconnecting", null);

            // Auto-login needs both the cached username and password to be non-empty; if either is
            // missing, the user is sent home instead.
            if (!string.IsNullOrEmpty(ClientHelper.UserInfo.UNAME) && !string.IsNullOrEmpty(ClientHelper.UserInfo.PASSWORD))
            {
                View.OnUpdateUI("OpenLoadingProgress", null);
                AutoLogin();
            }
            else
            {
                LoadHomeScene();
            }
        }

        protected virtual void AutoLogin()
        {
            Debug.Log("UIController: Auto Login");
            DataListener _listener = new DataListener(LGI0HandleResponse);

            // Reuses the cached credentials unchanged, and the listener routes the reply to
            // LGI0HandleResponse.
            LGI0_Request _request = new LGI0_Request
            {
                Username = ClientHelper.UserInfo.UNAME,
                Password = ClientHelper.UserInfo.PASSWORD,

                SenderId = _listener.GetHashCode()
            };
            NetworkConnector.SendOperation(_request, _listener);
        }

        //LGI0Handler
        private void LGI0HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Debug.Log("UIController: Response LGI0");

            // Unlike the handlers in LoadingController, parsing here is not wrapped in try/catch,
            // so a malformed reply throws out of this handler.
            LGI0_Response _response = new LGI0_Response(data);

            // Any non-zero ErrorCode counts as failure and sends the user home, and both paths
            // hide the loading progress first.
            if (_response.ErrorCode != 0)
            {
                View.OnUpdateUI("HideLoadingProgress", null);
                View.OnUpdateUI("ToHomeScene", null);
            }
            else
            {
                View.OnUpdateUI("HideLoadingProgress", null);
                // Only the session id and the two cash balances come from the response; username,
                // display name, password and login type are written back from the cached UserInfo.
                CacheUserInfo(
                    ClientHelper.UserInfo.UNAME,
                    ClientHelper.UserInfo.DISPLAY_NAME,
                    ClientHelper.UserInfo.PASSWORD,
                    _response.SessionId,
                    ClientHelper.UserInfo.LOGIN_TYPE,
                    _response.CashGold,
                    _response.CashSilver);

                View.OnUpdateUI("OnAutoLoginSuccess", null);
            }
        }

        private void LoadHomeScene()
        {
            Debug.Log("UIController: Load Home Scene");
            View.OnUpdateUI("ToHomeScene", null);
        }
        #endregion

        #region Cache User Information
        protected void CacheUserInfo(string uname, string disName, string pass, string sessionID, ClientHelper.UserInfo.LoginType type, long cashGold, long cashSilver)
		{
            // The write is handed to MonoBehaviourHelper as an enumerator, the same mechanism
            // UIController.RunOnMainThread uses, instead of calling SetUserInfo directly.
            MonoBehaviourHelper.Instance.ExecuteIEnumerator(CacheUserInfoIE(uname, disName, pass, sessionID, type, cashGold, cashSilver));
		}

        private IEnumerator CacheUserInfoIE(string uname, string disName, string pass, string session, ClientHelper.UserInfo.LoginType type, long cashGold, long cashSilver)
		{
            // Runs on the enumerator's first step, and the single yield then ends it.
            ClientHelper.UserInfo.SetUserInfo(uname, disName, pass, session, type, cashGold, cashSilver);
            yield return null;
		}
        #endregion

        #region Receive unity's execute methods
        public override void OnDestroy(Dictionary<string, object> param)
        {
            // The base call sets the destroyed flag under lock before the broadcast subscription
            // is removed.
            base.OnDestroy(param);
            RemoveMessenger();
        }
        #endregion
    }
}
