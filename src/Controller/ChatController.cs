/*
 * Relays chat between the view and the server. A view event named SendGME0 sends the typed message
 * as a GME0 request, and server pushes with code GME0 reach the view as UserSendChat with the
 * sender's username and text. StartController registers the handler and subscribes to GME pushes,
 * and OnDestroy unsubscribes, so the two calls belong together.
 */
using UnityEngine;
using System.Collections.Generic;

using GameProtocol;
using GameProtocol.LGI;
using Model.Broadcast;
using Model.Helper;
using Model.Interface;
using Model.Listener;
using Network;
using GameProtocol.GME;

namespace Controller
{
    public class ChatController : UIController
    {
        public static readonly string TAG = "ChatController";


        public ChatController()
        {
        }

        /// <summary>
        /// Handlers are added to a dictionary keyed by method name, so calling StartController
        /// twice on one instance throws on the duplicate key.
        /// </summary>
        public override void StartController(IView view)
        {
            base.StartController(view);

            //Register Event handler
            RegisterEventHandler(SendGME0);

            RegisterPushController(GameConfig.RequestCode.GME, this);
        }

        #region Network Message Handler
		public override void HandleNetworkMessage(MessageType Type, object Msg)
		{
			Utilities.Logger.Log(TAG, "HandleNetworkMessage: type = " + Type);
			switch (Type) 
			{
                case MessageType.Ready:
				break;
			}
		}

        public override void HandlePush(string coderun, Dictionary<byte, object> Data)
        {
            base.HandlePush(coderun, Data);
            // This is an exact, case-sensitive match, so pushes with any other code are ignored,
            // and a null code throws here.
            if (coderun.Equals("GME0"))
            {
                MGE0_PushHandleResponse(coderun, Data);
            }
        }
        #endregion

		#region HandleEvent: ~ IView call here to handle UI event.
        //Entry
        private void SendGME0(Dictionary<string, object> param)
        {
            //Send request to GME0 
            DataListener _listener = new DataListener(GME0HanderResponse);
            // The view's param must hold a "message" entry; a missing key throws, and a non-string
            // value fails the cast.
            GME0_Request _request = new GME0_Request
            {
                ChatMsg = (string)param["message"],
                SenderId = _listener.GetHashCode()
            };
            NetworkConnector.SendOperation(_request, _listener);
        }
		#endregion

        #region Request Response Handler

        private void GME0HanderResponse(string coderun, Dictionary<byte, object> data)
        {
            Debug.Log("Response GME0");

            // The dictionary is sent empty because the response data is not read, so the view only
            // learns that the send completed.
            Dictionary<string, object> _param = new Dictionary<string, object>();
            View.OnUpdateUI("MESendChat", _param);
        }

        //GME0 Push handler
        private void MGE0_PushHandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Debug.Log("PUSH GME0");
            GME0_Push _response = new GME0_Push(data);
            
            Dictionary<string, object> _param = new Dictionary<string, object>();
            _param.Add("username", _response.Username);
            _param.Add("message", _response.ChatMsg);
            View.OnUpdateUI("UserSendChat", _param);
        }

        #endregion

        public override void OnDestroy(Dictionary<string, object> param)
        {
            RemovePushController(GameConfig.RequestCode.GME, this);
        }
    }
}
