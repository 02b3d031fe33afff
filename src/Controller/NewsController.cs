using System.Collections.Generic;
using GameProtocol.EVN;
using Model.Interface;
using Model.Listener;
using Utilities;

namespace Controller
{
    /// <summary>
    /// News controller: the promotion list ("KM", EVN7) and the "KHMM" list (EVN8).
    /// </summary>
    public class NewsController : UIController
    {
        private readonly string TAG = "NewsController";

        public override void StartController(IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(Send_EVN7));
            RegisterEventHandler(new EventHandler(Send_EVN8));
        }

        #region EVN7
        private void Send_EVN7(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(EVN7HandleResponse);
            EVN7_Request request = new EVN7_Request
            {
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void EVN7HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response EVN7");
            EVN7_Response response = new EVN7_Response(data);

            EVN7_Response.New[] news = response.News;
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "EVN7: " + response.ErrorMsg);
                news = null;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("news", news ?? new EVN7_Response.New[0]);
            View.OnUpdateUI("ReceiveListKM", param);
        }
        #endregion

        #region EVN8
        private void Send_EVN8(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(EVN8HandleResponse);
            EVN8_Request request = new EVN8_Request
            {
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void EVN8HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response EVN8");
            EVN8_Response response = new EVN8_Response(data);

            EVN7_Response.New[] news = response.News;
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "EVN8: " + response.ErrorMsg);
                news = null;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("news", news ?? new EVN7_Response.New[0]);
            View.OnUpdateUI("ReceiveListKHMM", param);
        }
        #endregion
    }
}
