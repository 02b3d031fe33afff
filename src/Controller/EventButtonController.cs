/*
 * Asks the server for the event list and pushes each entry to the view. Any event sent to this
 * controller triggers EVN0RequestEvent, which sends an EVN0 request. The reply comes back through
 * EVN0HandlResponse, which keeps the events in list_event and sends one "UpdateItem" per entry
 * with its name, id, reach and availability.
 */
namespace Controller
{
    using GameProtocol;
    using GameProtocol.EVN;
    using Model.Interface;
    using Model.Listener;
    using Network;
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public class EventButtonController : UIController
    {
        private SuKienKhungGame[] list_event;

        private void EVN0HandlResponse(string coderun, Dictionary<byte, object> data)
        {
            EVN0_Response response = new EVN0_Response(data);
            Dictionary<string, object> param = new Dictionary<string, object>();
            // On a nonzero ErrorCode nothing is sent to the view, and list_event keeps whatever it
            // held before.
            if (response.ErrorCode == 0)
            {
                this.list_event = response.Events;
                for (int i = 0; i < this.list_event.Length; i++)
                {
                    param = new Dictionary<string, object>();
                    SuKienKhungGame EventItem = this.list_event[i];
                    param.Add("name", EventItem.Name);
                    param.Add("id", EventItem.EventId);
                    param.Add("reach", EventItem.Reach);
                    param.Add("avaiable", EventItem.Available);
                    this.View.OnUpdateUI("UpdateItem", param);
                }
            }
        }

        private void EVN0RequestEvent(Dictionary<string, object> param)
        {
            // The listener routes the server's reply to EVN0HandlResponse, and its hash code is
            // sent along as SenderId.
            DataListener listener = new DataListener(new HandleResponse(this.EVN0HandlResponse));
            GameProtocol.EVN.EVN0_Request EVN0_RQ = new GameProtocol.EVN.EVN0_Request {
                SenderId = listener.GetHashCode()
            };
            NetworkConnector.SendOperation(EVN0_RQ, listener);
        }

        public override void StartController(IView view)
        {
            base.StartController(view);
            // EVN0RequestEvent ignores its parameter, so any event raised to this controller sends
            // a fresh request.
            base.RegisterEventHandler(new EventHandler(this.EVN0RequestEvent));
        }
    }
}
