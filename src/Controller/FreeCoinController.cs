/*
 * Drives the free-coin screen: it asks the server for the list of free-coin missions, turns each
 * entry into a "ShowItem" update for the view, and answers taps by opening a link, playing a
 * rewarded video or claiming a reward. The handlers registered in StartController are the entry
 * points. Each network request goes through Network.NetworkConnector with a DataListener whose
 * callback is the matching reply handler. Most request paths check and set the Sent flag, so a
 * second tap while a reply is pending is ignored, and every claim or completion reply ends by
 * reloading the list. FreeCoinMission must be filled by a successful list reply before any
 * index-based handler runs, and curren_index remembers which entry was tapped last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model.Listener;
using Model.Helper;
using System;
using ChartboostSDK;

namespace Controller
{
    public class FreeCoinController : UIController
    {
        /// <summary>
        /// Missions from the last successful list reply; view indices map straight into this array,
        /// so it is null until that reply arrives.
        /// </summary>
        private GameProtocol.EVN.FreeCoin[] FreeCoinMission;
        /// <summary>
        /// True while a request from one of the guarded paths awaits its reply; the matching reply
        /// handler clears it.
        /// </summary>
        private bool Sent = false;
        /// <summary>
        /// Index of the mission last tapped in TryGetFreeCoin, read by the two video reward paths;
        /// -1 means none, and it is set back to -1 whenever a reward reply arrives.
        /// </summary>
        private int curren_index = -1;

        public FreeCoinController() : base()
        {
            
        }
        /// <summary>
        /// Hooks the view's events to the handlers below once the base controller has been started
        /// with the view.
        /// </summary>
        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            RegisterEventHandler(EVN5GetFreeCoin);
            RegisterEventHandler(GetReward);
            RegisterEventHandler(TryGetFreeCoin);
            RegisterEventHandler(GetRewardAfterVideo);
            RegisterEventHandler(GetCurrentReward);
            
        }
        public void SetCallBackForChartBoost()
        {
        }
        /// <summary>
        /// Requests the free-coin list for the current user; returns at once while another guarded
        /// request is pending, so repeated calls send only one request.
        /// </summary>
        private void EVN5GetFreeCoin(Dictionary<string, object> param)
        {
            if (Sent)
                return;
            Sent = true;
            // The listener carries EVN5FreeCoinHandler as its callback, and its hash code becomes
            // the request's SenderId.
            DataListener listener = new DataListener(EVN5FreeCoinHandler);
            GameProtocol.EVN.EVN5_Request request = new GameProtocol.EVN.EVN5_Request
            {
                SenderId = listener.GetHashCode(),

                Username = ClientHelper.UserInfo.UNAME,

            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        /// <summary>
        /// Handles the list reply: hides the loading overlay, then either stores the missions and
        /// sends one "ShowItem" per entry, or shows the server's error text.
        /// </summary>
        private void EVN5FreeCoinHandler(string coderun, Dictionary<byte, object> data)
        {
            Sent = false;
            Dictionary<string, object> showloading = new Dictionary<string, object>();
            showloading.Add("is_show", false);
            showloading.Add("from_main", false);
            View.OnUpdateUI("ShowOrHideLoading", showloading);
            GameProtocol.EVN.EVN5_Response response = new GameProtocol.EVN.EVN5_Response(data);
            if (response.ErrorCode == (int)ErrorResponse.Success)
            {
                FreeCoinMission = response.FreeCoinMission;
                // More than four entries make the list draggable; for example, five missions give
                // is_dragable true on every item, four give false.
                bool isDragable = FreeCoinMission.Length > 4;
                for (int i = 0; i < FreeCoinMission.Length; i++)
                {
                    GameProtocol.EVN.FreeCoin free = FreeCoinMission[i];
                    int type = free.Type;
                    // Type 1 (the "watch_video" slot of buton_key) starts caching a rewarded video
                    // now, so one can be ready when the entry is tapped.
                    if (type == 1)
                        MonoBehaviourHelper.Instance.ExecuteIEnumerator(CacheRewardedVideo());
                    // Type indexes buton_key directly, so it must lie within 0 to 5; this label is
                    // shown only when the mission is neither received nor marked with Action.
                    string button_content = LangHelper.GetText(buton_key[type]);
                    Dictionary<string, object> data_to_view = new Dictionary<string, object>();
                    data_to_view.Add("index", i);
                    data_to_view.Add("tittle", free.Title);
                    data_to_view.Add("content", free.Title);
                    data_to_view.Add("url", free.UrlImage);
                    data_to_view.Add("coin", free.CashSilver);
                    data_to_view.Add("is_dragable", isDragable);
                    Debug.Log("TYPE : " + type);
                    Debug.Log("ACTION : " + free.Action + " - " + free.Received);
                    // Received disables the button with the "mission_received" text; otherwise
                    // Action shows the claim text and no Action shows the type's own label, both
                    // active.
                    if (!free.Received)
                    {
                        if (free.Action)
                        {
                            data_to_view.Add("is_active", true);
                            data_to_view.Add("button_content", LangHelper.GetText("mission_not_received"));
                        }
                        else
                        {
                            data_to_view.Add("is_active", true);
                            data_to_view.Add("button_content", button_content);
                        }
                    }
                    else
                    {
                        data_to_view.Add("is_active", false);
                        data_to_view.Add("button_content", LangHelper.GetText("mission_received"));
                    }
                    
                    
                    View.OnUpdateUI("ShowItem", data_to_view);
                }
            }
            else
            {
                string errorMsg = response.ErrorMsg;
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("msg", errorMsg);
                View.OnUpdateUI("ShowMessage", param);
            }
        }

        /// <summary>
        /// Button text keys indexed by FreeCoin.Type; slot 0 is empty.
        /// </summary>
        string[] buton_key = new string[]
        {
            string.Empty,
            "watch_video",
            "download_game",
            "like_us",
            "rate_app",
            "connect_facebook"
        };

        /// <summary>
        /// Reports to the server that the mission at index was carried out; the reply only triggers
        /// a reload. An index at or past the array end is ignored, as is a call made while another
        /// guarded request is pending.
        /// </summary>
        private void EVN51FreeCoinDone(int index)
        {
            if (index < FreeCoinMission.Length)
            {
                if (Sent)
                    return;
                Sent = true;
                Dictionary<string, object> showloading = new Dictionary<string, object>();
                showloading.Add("is_show", true);
                showloading.Add("from_main", true);
                View.OnUpdateUI("ShowOrHideLoading", showloading);
                DataListener listener = new DataListener(EVN51Handler);
                GameProtocol.EVN.EVN51_Request request = new GameProtocol.EVN.EVN51_Request
                {
                    SenderId = listener.GetHashCode(),

                    MissionType = FreeCoinMission[index].Type,

                    MissionId = FreeCoinMission[index].MissionId
                };
                Network.NetworkConnector.SendOperation(request, listener);
            }
        }
        
        /// <summary>
        /// The reply's content is not read: the guard and overlay are cleared, and the list is
        /// fetched again to show the new state.
        /// </summary>
        private void EVN51Handler(string coderun, Dictionary<byte, object> data)
        {
            Sent = false;
            Dictionary<string, object> showloading = new Dictionary<string, object>();
            showloading.Add("is_show", false);
            showloading.Add("from_main", false);
            View.OnUpdateUI("ShowOrHideLoading", showloading);
            // Sent is cleared first because EVN5GetFreeCoin returns without sending while it is
            // set.
            EVN5GetFreeCoin(null);
        }

        /// <summary>
        /// Claims the reward for the mission at param["index"], which must hold an int; it uses the
        /// same bounds check and Sent guard as EVN51FreeCoinDone, and the reply goes to
        /// EVN50GetReward.
        /// </summary>
        private void GetReward(Dictionary<string, object> param)
        {
            int index = (int)param["index"];
            if (index < FreeCoinMission.Length)
            {
                if (Sent)
                    return;
                Sent = true;
                Dictionary<string, object> showloading = new Dictionary<string, object>();
                showloading.Add("is_show", true);
                showloading.Add("from_main", true);
                View.OnUpdateUI("ShowOrHideLoading", showloading);
                DataListener listener = new DataListener(EVN50GetReward);
                GameProtocol.EVN.EVN50_Request request = new GameProtocol.EVN.EVN50_Request
                {
                    SenderId = listener.GetHashCode(),

                    MissionType = FreeCoinMission[index].Type,

                    MissionId = FreeCoinMission[index].MissionId
                };
                Network.NetworkConnector.SendOperation(request, listener);
            }
        }

        /// <summary>
        /// Claims the reward for the entry in curren_index. Unlike GetCurrentReward, it neither
        /// checks nor sets Sent, shows no overlay and does no range check, so it expects a tapped
        /// entry to still be recorded.
        /// </summary>
        private void GetRewardAfterVideo(Dictionary<string, object> param)
        {
                DataListener listener = new DataListener(EVN50GetReward);
                GameProtocol.EVN.EVN50_Request request = new GameProtocol.EVN.EVN50_Request
                {
                    SenderId = listener.GetHashCode(),

                    MissionType = FreeCoinMission[curren_index].Type,

                    MissionId = FreeCoinMission[curren_index].MissionId
                };
                Network.NetworkConnector.SendOperation(request, listener);
        }

        /// <summary>
        /// Claims the reward for the last tapped mission; a curren_index of -1 (nothing tapped, or
        /// already reset by a reward reply) fails the range check, and nothing is sent.
        /// </summary>
        private void GetCurrentReward(Dictionary<string, object> param)
        {
            int index = curren_index;
            if (index >= 0 && index < FreeCoinMission.Length)
            {
                if (Sent)
                    return;
                Sent = true;
                Dictionary<string, object> showloading = new Dictionary<string, object>();
                showloading.Add("is_show", true);
                showloading.Add("from_main", true);
                View.OnUpdateUI("ShowOrHideLoading", showloading);
                DataListener listener = new DataListener(EVN50GetReward);
                GameProtocol.EVN.EVN50_Request request = new GameProtocol.EVN.EVN50_Request
                {
                    SenderId = listener.GetHashCode(),

                    MissionType = FreeCoinMission[index].Type,

                    MissionId = FreeCoinMission[index].MissionId
                };
                Network.NetworkConnector.SendOperation(request, listener);
            }
        }

        /// <summary>
        /// Shared reply handler for all three claim paths. Resetting curren_index first makes a
        /// later GetCurrentReward do nothing until another entry is tapped.
        /// </summary>
        private void EVN50GetReward(string coderun, Dictionary<byte, object> data)
        {
            curren_index = -1;
            Dictionary<string, object> showloading = new Dictionary<string, object>();
            showloading.Add("is_show", false);
            showloading.Add("from_main", false);
            View.OnUpdateUI("ShowOrHideLoading", showloading);
            GameProtocol.EVN.EVN50_Response response = new GameProtocol.EVN.EVN50_Response(data);
            // On success the view gets the new balances, then the server's message (read from
            // ErrorMsg even here), then the reward animation; on failure only the message.
            if (response.ErrorCode == (int)ErrorResponse.Success)
            {
                Debug.Log("Getmoney");
                long silver_cash = response.SilverCash;
                long gold_cash = response.GoldCash;
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("gold", gold_cash);
                param.Add("silver", silver_cash);
                View.OnUpdateUI("UpdateMoney", param);

                param = new Dictionary<string, object>();
                param.Add("msg", response.ErrorMsg);
                
                View.OnUpdateUI("ShowMessage", param);

                View.OnUpdateUI("ShowAnimation", null);
            }
            else
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("msg", response.ErrorMsg);
                
                View.OnUpdateUI("ShowMessage", param);
            }
            Debug.Log("RESET");
            // Cleared before the reload, otherwise EVN5GetFreeCoin would return without asking for
            // the refreshed list.
            Sent = false;
            EVN5GetFreeCoin(null);
        }

        /// <summary>
        /// Records the tapped index in curren_index. A mission with neither Action nor Received
        /// starts its action by type; one with Action but not Received is claimed through
        /// GetReward; a received one does nothing.
        /// </summary>
        private void TryGetFreeCoin(Dictionary<string, object> param)
        {
            int index = (int)param["index"];
            if (index < FreeCoinMission.Length)
            {
                int type = FreeCoinMission[index].Type;
                bool action = FreeCoinMission[index].Action;
                bool received = FreeCoinMission[index].Received;
                Dictionary<string, object> data = new Dictionary<string, object>();
                data.Add("index", index);
                Debug.Log(action + "");
                curren_index = index;
                if (!action && !received)
                {
                    // Type 1 only plays the video, and no reward request is sent here. Types 2 to
                    // 4 open the mission URL and report completion straight away through
                    // EVN51FreeCoinDone.
                    switch(type)
                    {
                        case 1:
                            MonoBehaviourHelper.Instance.ExecuteIEnumerator(ShowRewardedVideo());
                            break;
                        case 2:
                            MonoBehaviourHelper.Instance.ExecuteIEnumerator(ShowLink(FreeCoinMission[index].Url));
                            EVN51FreeCoinDone(index);
                            break;
                        case 3:
                            MonoBehaviourHelper.Instance.ExecuteIEnumerator(ShowLink(FreeCoinMission[index].Url));
                            EVN51FreeCoinDone(index);
                            break;
                        case 4:
                            MonoBehaviourHelper.Instance.ExecuteIEnumerator(ShowLink(FreeCoinMission[index].Url));
                            EVN51FreeCoinDone(index);
                            break;
                        case 5:
                            break;
                    }
                }
                else if(action && !received)
                {
                    GetReward(data);
                }
            }
        }

        /// <summary>
        /// These coroutines do their work in the first step and then yield once; they are started
        /// through MonoBehaviourHelper.Instance.ExecuteIEnumerator.
        /// </summary>
        private IEnumerator ShowRewardedVideo()
        {
            Chartboost.showRewardedVideo(CBLocation.Default);
            yield return null;
        }

        private IEnumerator ShowLink(string url)
        {
            Debug.Log("URL : " + url);
            Application.OpenURL(url);
            yield return null;
        }

        private IEnumerator CacheRewardedVideo()
        {
            // Requests a cache only when no rewarded video is already available at the default
            // location.
            if (!Chartboost.hasRewardedVideo(CBLocation.Default))
                Chartboost.cacheRewardedVideo(CBLocation.Default);
            yield return null;
        }
    }
}
