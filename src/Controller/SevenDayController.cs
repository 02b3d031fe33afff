/*
 * Runs the seven-day reward event: it asks the server for the day list with EVN4, shows each day
 * with its state, and claims a day's reward with EVN40. events holds the last EVN4 list, and
 * GetReward checks each click against it, so no claim is possible before the first successful EVN4
 * reply. is_send_to_server blocks a second claim while one is pending. It is cleared when a claim
 * fails or when the EVN4 refresh that follows a successful claim arrives. A logout request is also
 * registered as a view event.
 */
using Model.Helper;
using System;
using System.Collections.Generic;
using View;

namespace Controller
{
    public class SevenDayController : UIController
    {
        /// <summary>
        /// Null until the first successful EVN4 reply; each later successful reply replaces it
        /// whole.
        /// </summary>
        private GameProtocol.EVN.EventDay[] events;
        public SevenDayController()
        {

        }

        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(RequestEVN4SuKien7Ngay));
            RegisterEventHandler(new EventHandler(GetReward));
            RegisterEventHandler(new EventHandler(LGI1LogOut));
        }

        void Start()
        {

        }

        void Update()
        {

        }

        private void HandleEventFromViewScript(Dictionary<string, object> param)
        {
            UnityEngine.Debug.Log("Goi thanh cong");
            Dictionary<string, object> paramCtoV = new Dictionary<string, object>();
            paramCtoV.Add("demo_data", "DEMO CLGT");
            View.OnUpdateUI("HandleEventFromController", paramCtoV);
        }

        #region xu ly su kien 7 ngay lien
        /// <summary>
        /// True from the moment an EVN40 claim is sent until its failure reply or the next EVN4
        /// reply.
        /// </summary>
        bool is_send_to_server = false;
        /// <summary>
        /// param is not read, which lets EVN40GetRewardHandler call this with null to refresh the
        /// list.
        /// </summary>
        private void RequestEVN4SuKien7Ngay(Dictionary<string,object> param)
        {
            Model.Listener.DataListener evn4_listener = new Model.Listener.DataListener(HandleEVN4SuKien7Ngay);
            GameProtocol.EVN.EVN4_Request evn4_send = new GameProtocol.EVN.EVN4_Request
            {
                SenderId = evn4_listener.GetHashCode(),
                Username = ClientHelper.UserInfo.UNAME,
            };
            Network.NetworkConnector.SendOperation(evn4_send, evn4_listener);
        }

        private void HandleEVN4SuKien7Ngay(string coderun, Dictionary<byte, object> data)
        {
            UnityEngine.Debug.LogError("HANDLE EVN4");
            // Cleared on every EVN4 reply, error replies included.
            is_send_to_server = false;
            GameProtocol.EVN.EVN4_Response evn4_receive = new GameProtocol.EVN.EVN4_Response(data);
            if (evn4_receive.ErrorCode == 0)
            {
                events = evn4_receive.Event7Days;
                UnityEngine.Debug.LogError("EVN4 COUNT : " + events.Length);
                for (int i = 0; i < events.Length; i++)
                {
                    GameProtocol.EVN.EventDay evt = events[i];
                    SevenDayViewScript.DayState state;
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("index", evt.DateOrder);
                    param.Add("day", evt.Day);
                    param.Add("money", evt.Earn);
                    // Action takes precedence over received: a day flagged both ways is shown as
                    // available.
                    if (evt.Action)
                    {
                        state = SevenDayViewScript.DayState.Avaiable;
                    }
                    else if (evt.received)
                    {
                        state = SevenDayViewScript.DayState.Received;
                    }
                    else
                    {
                        state = SevenDayViewScript.DayState.Disable;
                    }
                    param.Add("state", state);
                    View.OnUpdateUI("ShowItem", param);
                }
                Dictionary<string, object> paramLoading = new Dictionary<string, object>();
                paramLoading.Add("is_show", false);
                paramLoading.Add("from_main", false);
                View.OnUpdateUI("ShowOrHideLoading", paramLoading);
                // The same dictionary is reused, so ShowShareButton receives is_show true together
                // with from_main false.
                paramLoading["is_show"] =true;
                View.OnUpdateUI("ShowShareButton", paramLoading);
            }
            else
            {
                Dictionary<string, object> paramWarning = new Dictionary<string, object>();
                paramWarning.Add("msg", evn4_receive.ErrorMsg);
                View.OnUpdateUI("ShowErrorMessage", paramWarning);
                // is_show is added to the dictionary that already carries msg, so ShowShareButton
                // receives both keys.
                paramWarning.Add("is_show", false);
                View.OnUpdateUI("ShowShareButton", paramWarning);
            }

        }

        /// <summary>
        /// Expects param["index"] to be a boxed int holding a DateOrder; any other type throws
        /// InvalidCastException.
        /// </summary>
        private void GetReward(Dictionary<string, object> param)
        {
            // Ignores clicks before any day list has loaded or while a claim is pending.
            if (events == null || is_send_to_server)
            {
                UnityEngine.Debug.LogError("SevenDayController : Event List Null Or You Just Sent That");
                return;
            }
            Model.Listener.DataListener evn40_listener = new Model.Listener.DataListener(EVN40GetRewardHandler);
            GameProtocol.EVN.EVN40_Request evn40_send = null;
            int date_order = (int)param["index"];
            // Sends one claim for each entry whose DateOrder matches and whose Action flag is set.
            // If none match, nothing is sent and the pending flag stays false.
            for (int i =0 ;i < events.Length; i++)
            {
                if (events[i].DateOrder == date_order && events[i].Action)
                {
                    is_send_to_server = true;
                    Dictionary<string, object> paramLoading2 = new Dictionary<string, object>();
                    paramLoading2.Add("is_show", true);
                    paramLoading2.Add("from_main", true);
                    View.OnUpdateUI("ShowOrHideLoading", paramLoading2);
                    evn40_send = new GameProtocol.EVN.EVN40_Request
                    {
                        SenderId = evn40_listener.GetHashCode(),
                        Earn = events[i].Earn,
                        Date = date_order
                    };
                    Network.NetworkConnector.SendOperation(evn40_send, evn40_listener);
                }
            }

        }

        private void EVN40GetRewardHandler(string coderun, Dictionary<byte, object> data)
        {
            GameProtocol.EVN.EVN40_Response evn40_receive = new GameProtocol.EVN.EVN40_Response(data);
            if (evn40_receive.ErrorCode == 0)
            {
                // Refreshes the day list; that reply clears is_send_to_server and hides the
                // loading indicator shown when the claim was sent.
                RequestEVN4SuKien7Ngay(null);
                View.OnUpdateUI("ShowMoneyRainAnimation", null);
                Dictionary<string, object> paramUFooter = new Dictionary<string, object>();
                paramUFooter.Add("silver", evn40_receive.CashSilver);
                View.OnUpdateUI("UpdateMoneyToFooter", paramUFooter);

                paramUFooter = new Dictionary<string, object>();
                paramUFooter.Add("msg", evn40_receive.ErrorMsg);
                paramUFooter.Add("money", evn40_receive.Earn);
                View.OnUpdateUI("ReceiveGift", paramUFooter);

            }
            else
            {
                Dictionary<string, object> paramInfo = new Dictionary<string, object>();
                paramInfo.Add("msg", evn40_receive.ErrorMsg);
                View.OnUpdateUI("ShowMessage", paramInfo);
                // Cleared here so the player can retry after a failed claim.
                is_send_to_server = false;
                Dictionary<string, object> paramLoading = new Dictionary<string, object>();
                paramLoading.Add("is_show", false);
                paramLoading.Add("from_main", false);
                View.OnUpdateUI("ShowOrHideLoading", paramLoading);
            }
        }
        #endregion 

        /// <summary>
        /// Sends a logout request whose reply handler does nothing.
        /// </summary>
        private void LGI1LogOut(Dictionary<string, object> param)
        {
            Model.Listener.DataListener lgi1_listener = new Model.Listener.DataListener(LGI1LogOutHandler);
            GameProtocol.LGI.LGI1_Request lgi1_send = new GameProtocol.LGI.LGI1_Request
            {
                SenderId = lgi1_listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(lgi1_send, lgi1_listener);
        }

        private void LGI1LogOutHandler(string coderun, Dictionary<byte, object> data)
        {
        }
    }
}
