/*
 * Shows pushed EVN1 events as a popup list. A push with code "EVN1" reaches EVN1Handler, which
 * first holds until EnableHandler has set can_handle or a bounded spin runs out. It then clears
 * the view, waits about a second, opens the popup, reports the event count and sends one
 * "ShowItem" update per event. StartController wires EnableHandler in as the controller's event
 * handler, and OnDestroy undoes the "EVN" push registration.
 */
namespace Controller
{
    using GameProtocol;
    using GameProtocol.EVN;
    using Model.Interface;
    using Network;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using UnityEngine;

    public class EVN1EventController : UIController
    {
        /// <summary>
        /// Set to true by EnableHandler; EVN1Handler spins on it before it touches the view.
        /// </summary>
        private bool can_handle;
        private readonly object LockObject = new object();
        private List<string> Non_Webview_Event = new List<string>(new string[] { "e_lk", "e_ms", "e_7d", "e_fc" });

        public override void HandlePush(string coderun, Dictionary<byte, object> Data)
        {
            switch (coderun)
            {

                case "EVN1":
                    this.EVN1Handler(Data);
                    break;


            }
        }

        private void EVN1Handler(Dictionary<byte, object> data)
        {
            // This empty loop stops after 300001 iterations or as soon as can_handle is true,
            // whichever comes first. It neither sleeps nor yields.
            for (int i = 0; i <= 300000 && !this.can_handle; i++)
            {
            }
            this.View.OnUpdateUI("ClearEvent", null);
            // No code in this class pulses LockObject, so this returns only after the full
            // GameMessage.SECOND timeout.
            this.WaitForSeconds(GameMessage.SECOND);
            this.View.OnUpdateUI("OpenPopup", null);
            EVN1_Push epush = new EVN1_Push(data);
            EVN1_Push.EventPush[] events = epush.Events;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("count", events.Length);
            this.View.OnUpdateUI("SetEvenCount", param);
            // Each event's position in the array is sent as "index", so the view receives items
            // numbered 0 to count-1.
            for (int i = 0; i < events.Length; i++)
            {
                EVN1_Push.EventPush ep = events[i];
                param = new Dictionary<string, object>();
                param.Add("title", ep.Extra.Desc);
                param.Add("index", i);
                param.Add("type", ep.EventId);
                param.Add("button_label", ep.Name);
                // Both entries start empty, so a Url without '|' still produces both keys, with
                // link_webview set to "".
                string[] link_array = new string[] {"", ""};
                Debug.LogError("EVN Push: url= " + ep.Extra.Url);
                // The Url is read as "image|webview link". For example, "a.png|b" gives url_img
                // "a.png" and link_webview "b"; any parts after the second are ignored.
                if (ep.Extra.Url.Contains("|"))
                {
                    link_array = ep.Extra.Url.Split(new char[] { '|' });
                }
                else
                {
                    link_array[0] = ep.Extra.Url;
                }
                if (link_array.Length >= 1)
                {
                    param.Add("url_img", link_array[0]);
                }
                if (link_array.Length >= 2)
                {
                    param.Add("link_webview", link_array[1]);
                }
                this.View.OnUpdateUI("ShowItem", param);
            }
        }

        private void EnableHandler(Dictionary<string, object> param)
        {
            this.can_handle = true;
        }

        private void WaitForSeconds(int millisecondsTimeout)
        {
            lock (this.LockObject)
            {
                Monitor.Wait(this.LockObject, millisecondsTimeout);
            }
        }

        public override void OnDestroy(Dictionary<string, object> param)
        {
            base.OnDestroy(param);
            base.RemovePushController("EVN", this);
        }

        public override void StartController(IView view)
        {
            base.StartController(view);
            base.RegisterPushController("EVN", this);
            base.RegisterEventHandler(new EventHandler(this.EnableHandler));
        }
    }
}
