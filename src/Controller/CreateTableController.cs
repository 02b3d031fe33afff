/*
 * Turns a create-table request from the view into a GME5 network request and sends the server's
 * reply back to the view. StartController registers SendCMG5 as the event handler. SendCMG5 stores
 * the password, builds the request from the parameter dictionary and sends it with a listener
 * bound to GME5HanderResponse. That method repackages the response for the view's
 * "ShowCreateTable" update, so StartController must run before any reply arrives.
 */
using GameProtocol.GME;

using Model;
using Model.Helper;
using Model.Interface;
using Model.Listener;

using Network;

using System;
using System.Collections.Generic;

using Utilities;

namespace Controller
{
    public class CreateTableController : UIController
    {
        public static readonly string TAG = typeof(CreateTableController).Name;

        #region Methods


        /// <summary>
        /// Starts the controller
        /// </summary>
        /// <param name="view"></param>
        public override void StartController(IView view)
        {
            base.StartController(view);
            // SendCMG5 receives the view's create-table parameters through this registration.
            this.RegisterEventHandler(this.SendCMG5);
        }

        public override void HandleNetworkMessage(Model.Broadcast.MessageType Type, object Msg)
        {
            Logger.Log(TAG, "HandleNetworkMessage: type = " + Type);

            if (Type == Model.Broadcast.MessageType.Ready)
            {
                return;
            }
        }

        public override void HandlePush(string coderun, System.Collections.Generic.Dictionary<byte, object> Data)
        {
            base.HandlePush(coderun, Data);
        }

        private void SendCMG5(Dictionary<string, object> param)
        {
            // The password is saved under the "Password" key before the request is sent.
            DataDispatchHelper.SetData("Password", (string)param["password"]);

            DataListener listener = new DataListener(GME5HanderResponse);
            
           // Each unboxing cast throws InvalidCastException unless Blind holds a long and number
           // and table_type hold ints. A missing key throws KeyNotFoundException.
           GameProtocol.GME.GME5_Request req = new GameProtocol.GME.GME5_Request()
            {
                GameId = (string)param["GameId"],
                Blind = (long)param["Blind"],
                NumberPlayers = (int)param["number"],
                TableType = (int)param["table_type"],
                TableName = string.Empty,
                TablePassword = (string)param ["password"],
				SenderId = listener.GetHashCode()

            };

            NetworkConnector.SendOperation(req, listener);
        }

        private void GME5HanderResponse(string coderun, System.Collections.Generic.Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX_TOPCATE");
            // The raw byte-keyed data is parsed into typed fields and then copied under string
            // keys. ErrorCode and ErrorMsg are passed along with the ids, so the view decides
            // whether creation succeeded.
            GameProtocol.GME.GME5_Response res = new GameProtocol.GME.GME5_Response(data);
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("GameId", res.GameId);
            param.Add("TableId", res.TableId);
            param.Add("ErrorCode", res.ErrorCode);
            param.Add("ErrorMsg", res.ErrorMsg);
            this.View.OnUpdateUI("ShowCreateTable", param);
        }


        #endregion
    }
}
