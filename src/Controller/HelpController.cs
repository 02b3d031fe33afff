using System.Collections.Generic;
using GameProtocol.MSG;
using Model.Interface;
using Model.Listener;
using Utilities;

namespace Controller
{
    /// <summary>
    /// Help controller: the support chat with the server (MSG11).
    /// </summary>
    public class HelpController : UIController
    {
        private readonly string TAG = "HelpController";

        public override void StartController(IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(MSG11ChatServer_Request));
        }

        #region MSG11
        private void MSG11ChatServer_Request(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(MSG11HandleResponse);
            MSG11_Request request = new MSG11_Request
            {
                SendMsg = (string)param["clientMsg"],
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void MSG11HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response MSG11");
            MSG11_Response response = new MSG11_Response(data);

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("code", response.ErrorCode);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "MSG11: " + response.ErrorMsg);
                param.Add("conversation", new Chat[0]);
                param.Add("message", response.ErrorMsg);
            }
            else
            {
                param.Add("conversation", response.Chats ?? new Chat[0]);
            }
            View.OnUpdateUI("GetChatResponse", param);
        }
        #endregion
    }
}
