/*
 * Relays gift sending between a view and the server. StartController registers SendGME10 as an
 * event handler and subscribes this controller to server pushes for the GME request code.
 * SendGME10 builds a GME10_Request from the view's "item" and "playerto" entries and sends it with
 * a DataListener. The reply arrives in GME10HandleResponse, which raises "ShowSendGift" on the
 * view with an empty dictionary. Pushes enter through HandlePush, and a GME10 push becomes a
 * "UserSendGift" update carrying the item, the recipient and the sender's username. OnDestroy
 * removes the push subscription made at start.
 */
using GameProtocol.GME;
using Model.Broadcast;
using Model.Helper;
using Model.Invoker;
using Model.Listener;
using Network;
using System.Collections.Generic;
using Utilities;

namespace Controller
{
    public class GiftController : UIController
    {
		public GiftController(){}

        public readonly static string TAG = "GiftController";

        /// <summary>
        /// Invoke functions
        /// </summary>
        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            // GiftViewScript raises this handler with the event name "SendGME10" through
            // OnHandleEvent.
            RegisterEventHandler(SendGME10);
            // Without this registration HandlePush receives no GME pushes. OnDestroy must undo it
            // with RemovePushController so that a destroyed controller stops being called.
            PushInvoker.Instance.RegisterController(GameConfig.RequestCode.GME, this);
        }

        /// <summary>
        /// Route a broadcast message from the netwok to this activity
        /// </summary>
        public override void HandleNetworkMessage(MessageType Type, object Msg)
        {
            base.HandleNetworkMessage(Type, Msg);
            Logger.Log(TAG, "HandleNetworkMessage: type = " + Type);

            switch (Type)
            {
                case MessageType.Ready:
                    {
                        break;
                    }

            }
        }

        /// <summary>
        /// Gửi quà tặng
        /// </summary>
        private void SendGME10(Dictionary<string, object> param)
        {
            // The listener's hash code is sent as SenderId, which ties the request to the listener
            // that will take its reply.
            DataListener Listener = new DataListener(GME10HandleResponse);

            // Both casts need string values under exactly these keys. A missing key throws
            // KeyNotFoundException, and a value of another type throws InvalidCastException before
            // anything is sent.
            GME10_Request PostScoreRequest = new GME10_Request
            {
                ItemId = (string) param["item"],
                PlayerTo = (string) param["playerto"],
                SenderId = Listener.GetHashCode()
            };

            NetworkConnector.SendOperation(PostScoreRequest, Listener);
        }

        private void GME10HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response GME10");
            GME10_Response response = new GME10_Response(data);
            Dictionary<string, object> param = new Dictionary<string, object>();
            // The view gets no data here. Its ShowSendGift updater only records the local user as
            // the sender.
            View.OnUpdateUI("ShowSendGift", param);
        }

        public override void HandlePush(string coderun, Dictionary<byte, object> Data)
        {
            UnityEngine.Debug.LogError("HANDLE PUSSH---------------------------------");
            // Only GME10 pushes are acted on. Any other coderun is logged and dropped.
            if (coderun == "GME10")
            {
                GME10_PushHandleResponse(coderun, Data);
            }
        }

        private void GME10_PushHandleResponse(string coderun, Dictionary<byte, object> data)
        {
            UnityEngine.Debug.LogError("GME10_PushHandleResponse PUSSH---------------------------------");
            Logger.Log(TAG, "Response GME10 Push");
            GME10_Push response = new GME10_Push(data);
            Dictionary<string, object> param = new Dictionary<string, object>();
            // The item is passed as the push's ItemUrl, while the sender is reduced to its
            // Username string.
            param.Add("item", response.ItemUrl);
            param.Add("playerto", response.PlayerTo);
            param.Add("playerfrom", response.PlayerFrom.Username);
            View.OnUpdateUI("UserSendGift", param);
        }

        /// <summary>
        /// Cleanup before destroy
        /// </summary> 
        public override void OnDestroy(Dictionary<string, object> param)
        {
            RemovePushController(GameConfig.RequestCode.GME, this);
        }
    }
}
