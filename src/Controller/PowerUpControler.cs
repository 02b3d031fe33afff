/*
 * Drives the power-up list and its purchase requests. SendGME1 asks for the tools of the game id
 * stored under "GameId". GME1HandleResponse caches a non-empty, error-free result in MagicTool and
 * sends it to the view as "ReceiveGME1". ClickPowerUp reads a cached tool by index to fill a
 * "ShowPopUpConfirm" update, so it relies on a GME1 reply having arrived first. SendGME2 sends a
 * tool id and price with cash type 0, and GME2HandleResponse forwards every reply field to the
 * view as "ReceiveGME2", whatever the error code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Network;

using Utilities;
using Model.Broadcast;
using UnityEngine;
using GameProtocol.GME;
using Model.Helper;
using Model.Listener;

namespace Controller
{
    public class PowerUpControler : UIController
    {
        public readonly static string TAG = "PowerUpControler";
        /// <summary>
        /// Holds the last tool list from a successful GME1 reply. It is null until then and is
        /// indexed by ClickPowerUp.
        /// </summary>
        private MagicTool[] MagicTool;

        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            // The view triggers these three handlers by event name, so their names are part of the
            // contract with it.
            RegisterEventHandler(SendGME1);
            RegisterEventHandler(SendGME2);
            RegisterEventHandler(ClickPowerUp);
        }

        /// <summary>
        /// Route a broadcast message from the netwok to this activity
        /// </summary>
        public override void HandleNetworkMessage(MessageType Type, object Msg)
        {
            Logger.Log(TAG, "HandleNetworkMessage: type = " + Type);

            switch (Type)
            {
                case MessageType.Ready:
                    {
                        break;
                    }

            }
        }

        public void SendGME1(Dictionary<string, object> param)
        {
            DataListener Listener = new DataListener(GME1HandleResponse);

            GME1_Request PostScoreRequest = new GME1_Request
            {
                GameId = (string)DataDispatchHelper.GetData("GameId"),
                SenderId = Listener.GetHashCode()
            };

            NetworkConnector.SendOperation(PostScoreRequest, Listener);
        }

        private void GME1HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            GME1_Response response = new GME1_Response(data);
            Dictionary<string, object> param = new Dictionary<string, object>();
            // Both conditions must hold. For example, error code 0 with 3 tools caches and shows
            // them, while error code 0 with 0 tools, or any nonzero code, leaves the old cache in
            // place and sends no UI update.
            if (response.ErrorCode == 0 && response.MagicTools.Length > 0)
            {
                MagicTool = response.MagicTools;
                param.Add("magicTool", response.MagicTools);
                View.OnUpdateUI("ReceiveGME1", param);
            }

        }

        private void ClickPowerUp(Dictionary<string, object> param)
        {
            // The unboxing cast needs a boxed int. The index must also lie within the cached
            // MagicTool array.
            int index = (int) param["index"];
            
            Dictionary<string, object> _param = new Dictionary<string, object>();
            _param.Add("msg", MagicTool[index].Detail);
            _param.Add("price", MagicTool[index].Price);
            View.OnUpdateUI("ShowPopUpConfirm", _param);
        }

        private void SendGME2(Dictionary<string, object> param)
        {
            string toolId = (string) param["toolid"];
            // Unboxing to long needs a boxed long. A boxed int here throws InvalidCastException.
            long price = (long)param["price"];

            DataListener Listener = new DataListener(GME2HandleResponse);

            GME2_Request PostScoreRequest = new GME2_Request
            {
                GameId = (string)DataDispatchHelper.GetData("GameId"),
                ToolId = toolId,
                Price = price,
                CashType = 0,
                SenderId = Listener.GetHashCode()
            };

            NetworkConnector.SendOperation(PostScoreRequest, Listener);
        }

        private void GME2HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            GME2_Response response = new GME2_Response(data);
            Dictionary<string, object> param = new Dictionary<string, object>();
            // The error code is forwarded along with the other fields rather than checked here, so
            // the view decides how to present a failed request.
            param.Add("errorcode", response.ErrorCode);
            param.Add("id", response.ToolId);
            param.Add("msg", response.Msg);
            param.Add("CashGold", response.CashGold);
            param.Add("CashSilver", response.CashSilver);
            param.Add("status", response.Status);
            param.Add("action", response.Action);
            //Hien thong bao su dung power up hay khong
            View.OnUpdateUI("ReceiveGME2", param);
        }
    }
}
