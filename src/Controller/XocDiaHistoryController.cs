/*
 * Fetches round history records with an XOD10 request when the view asks, then hides the loading
 * indicator and passes each record to the view with its position.
 */
using Model.Helper;
using System;
using System.Collections.Generic;
using GameProtocol.XOD;
using Model.Interface;
using UnityEngine;
using Network;
using Model.Object;

namespace Controller
{
    public class XocDiaHistoryController : UIController
    {
        public XocDiaHistoryController()
        {

        }

        public override void StartController(IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(XOD10GetHistory));
        }

        private void XOD10GetHistory(Dictionary<string, object> param)
        {
            Model.Listener.DataListener xod10_listener =
                new Model.Listener.DataListener(new Model.Listener.HandleResponse(XOD10HandleResponse));
            XOD10_Request xod10_send = new XOD10_Request
            {
                SenderId = xod10_listener.GetHashCode()
            };
            NetworkConnector.SendOperation(xod10_send, xod10_listener);
        }

        private void XOD10HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            XOD10_Response response = new XOD10_Response(data);
            Dictionary<string, object> paramUpdateUser = new Dictionary<string, object>();
            paramUpdateUser.Add("is_show", false);
            View.OnUpdateUI("ShowLoading", paramUpdateUser);
            // Each record is sent with its zero-based index, so the view can place it; an empty
            // Records array only hides the loading indicator.
            for (int i =0; i < response.Records.Length; i++)
            {
                paramUpdateUser = new Dictionary<string, object>();
                paramUpdateUser.Add("index", i);
                paramUpdateUser.Add("record", response.Records[i]);
                View.OnUpdateUI("ShowHistoryItem", paramUpdateUser);
            }
        }
    }
}
