/*
 * Drives the mission list: it fetches missions, turns each one into a "ShowItem" update with
 * progress and button text, and on a tap either claims a finished mission's reward or sends the
 * view to the screen where the mission can be done. EVN2RequestMission starts the load, and
 * EVN2MissionHandler fills missions, which GetReward then indexes with the view's "index". A claim
 * reply goes to EVN20GetRewardHandler. Sent guards the claim request and is cleared by both
 * handlers, while the load path does not check it. A mission's Desc may hold two parts split by
 * "|": the part before is shown as its text, and the part after travels with a win-game jump.
 */
using UnityEngine;
using System.Collections.Generic;
using Model.Listener;
using Model.Helper;
using System;
using View;

namespace Controller
{
    public class MissionController : UIController
    {
        /// <summary>
        /// Missions from the last successful load; null until then, and GetReward reads it by view
        /// index.
        /// </summary>
        private GameProtocol.EVN.Mission[] missions;
        private bool Sent = false;

        public MissionController() : base()
        {
            
        }
        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            RegisterEventHandler(EVN2RequestMission);
            RegisterEventHandler(GetReward);
        }
        private void EVN2RequestMission(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(EVN2MissionHandler);
            GameProtocol.EVN.EVN2_Request request = new GameProtocol.EVN.EVN2_Request
            {
                SenderId = listener.GetHashCode(),

                Username = ClientHelper.UserInfo.UNAME,

            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        /// <summary>
        /// Hides the overlay, then sends one "ShowItem" per mission on success, or the error text
        /// on failure.
        /// </summary>
        private void EVN2MissionHandler(string coderun, Dictionary<byte, object> data)
        {
            Sent = false;
            Dictionary<string, object> showloading = new Dictionary<string, object>();
            showloading.Add("is_show", false);
            showloading.Add("from_main", false);
            View.OnUpdateUI("ShowOrHideLoading", showloading);
            GameProtocol.EVN.EVN2_Response response = new GameProtocol.EVN.EVN2_Response(data);
            if (response.ErrorCode == (int)ErrorResponse.Success)
            {
                missions = response.Missions;
                Debug.LogError("MISSION LENG : " + missions.Length);
                // More than four missions make every item draggable; four or fewer make none
                // draggable.
                bool isDragable = response.Missions.Length > 4;
                for (int i = 0; i < missions.Length; i++)
                {
                    Dictionary<string, object> data_to_view = new Dictionary<string, object>();
                    GameProtocol.EVN.Mission mission = missions[i];
                    data_to_view.Add("index", i);
                    data_to_view.Add("tittle", mission.Title);
                    data_to_view.Add("length", missions.Length);
                    string content = mission.Desc;
                    // Only the text before the first "|" is shown, so "A|B" shows "A"; without a
                    // "|" the whole Desc is shown.
                    int index_of_split = mission.Desc.IndexOf("|");
                    if (index_of_split >= 0)
                        content = mission.Desc.Substring(0, index_of_split);
                    data_to_view.Add("content", content);
                    data_to_view.Add("coin", mission.CashSilver);
                    data_to_view.Add("is_dragable", isDragable);
                    // Only win-game missions get a progress fraction, for example 3 completed of
                    // 10 gives 0.3; the rest send -1. A Total of 0 gives a float infinity or NaN
                    // here, not an exception.
                    if (mission.Type == (int)GameProtocol.EVN.Mission.TYPE.WIN_GAME)
                    {
                        data_to_view.Add("progress", (float)mission.Completed / (float)mission.Total);
                    }
                    else
                    {
                        data_to_view.Add("progress", -1f);
                    }
                    data_to_view.Add("url", mission.Url);
                    // Action takes precedence over Received, so a mission with both set still
                    // shows the claim text; a Desc containing "|" gets the "detail" label instead
                    // of "accept_mission".
                    if(mission.Action)
                    {
                        data_to_view.Add("active", true);
                        data_to_view.Add("button_content", LangHelper.GetText("mission_not_received"));
                    }
                    else if(mission.Received)
                    {
                        data_to_view.Add("active", false);
                        data_to_view.Add("button_content", LangHelper.GetText("mission_completed"));
                    }
                    else
                    {
                        data_to_view.Add("active", true);
                        string content_button = index_of_split >= 0 ? LangHelper.GetText("detail") : LangHelper.GetText("accept_mission");
                        data_to_view.Add("button_content", content_button);
                    }
                    data_to_view.Add("id", mission.MissionId);
                    data_to_view.Add("total", mission.Total);
                    data_to_view.Add("mission_type", mission.Type);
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
        /// For the tapped index, a mission with Action set is claimed under the Sent guard; a
        /// mission not yet received gets a "JumpTo" whose destination depends on its type; a
        /// received mission does nothing.
        /// </summary>
        private void GetReward(Dictionary<string, object> param)
        {
            int index = (int)param["index"];
            if (index < missions.Length)
            {
                Debug.Log("ACTION : " + missions[index].Action);
                if (missions[index].Action)
                {
                    if (Sent)
                        return;
                    Sent = true;
                    Dictionary<string, object> showloading = new Dictionary<string, object>();
                    showloading.Add("is_show", true);
                    showloading.Add("from_main", true);
                    View.OnUpdateUI("ShowOrHideLoading", showloading);
                    DataListener listener = new DataListener(EVN20GetRewardHandler);
                    GameProtocol.EVN.EVN20_Request request = new GameProtocol.EVN.EVN20_Request
                    {
                        SenderId = listener.GetHashCode(),

                        MissionType = missions[index].Type,

                        MissionId = missions[index].MissionId
                    };
                    Network.NetworkConnector.SendOperation(request, listener);
                }
                else if (!missions[index].Received)
                {
                    int type = missions[index].Type;
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    // The destination starts as NONE, and the default case sends it unchanged.
                    data.Add("type", MissionViewScript.Destination.NONE);
                    GameProtocol.EVN.Mission mission = missions[index];
                    Debug.Log("TYPE : " + type);
                    switch (type)
                    {
                        case (int)GameProtocol.EVN.Mission.TYPE.SETTING:
                            data["type"] = MissionViewScript.Destination.PROFILE;
                            View.OnUpdateUI("JumpTo", data);
                            break;
                        case (int)GameProtocol.EVN.Mission.TYPE.NAME:
                            data["type"] = MissionViewScript.Destination.SETTING_INFORMATION;
                            View.OnUpdateUI("JumpTo", data);
                            break;
                        case (int)GameProtocol.EVN.Mission.TYPE.INFORMATION:
                            data["type"] = MissionViewScript.Destination.SETTING;
                            View.OnUpdateUI("JumpTo", data);
                            break;
                        case (int)GameProtocol.EVN.Mission.TYPE.PURCHASE:
                            data["type"] = MissionViewScript.Destination.IAP;
                            View.OnUpdateUI("JumpTo", data);
                            break;
                        case (int)GameProtocol.EVN.Mission.TYPE.WIN_GAME:
                            data["type"] = MissionViewScript.Destination.MAINGAME;
                            // The win-game jump also carries the text after the first "|"; without
                            // a "|", IndexOf gives -1 and the whole Desc is sent.
                            string des = mission.Desc;
                            int index_of_split = des.IndexOf("|");
                            data.Add("content", des.Substring(index_of_split + 1, des.Length - index_of_split - 1));
                            View.OnUpdateUI("JumpTo", data); 
                            break;
                        default:
                            View.OnUpdateUI("JumpTo", data);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// On success it sends the new balances, the server message and the reward animation; Sent
        /// is cleared whatever the result, and the list is not reloaded here.
        /// </summary>
        private void EVN20GetRewardHandler(string coderun, Dictionary<byte, object> data)
        {
            Dictionary<string, object> showloading = new Dictionary<string, object>();
            showloading.Add("is_show", false);
            showloading.Add("from_main", false);
            View.OnUpdateUI("ShowOrHideLoading", showloading);
            GameProtocol.EVN.EVN20_Response response = new GameProtocol.EVN.EVN20_Response(data);
            if (response.ErrorCode == (int)ErrorResponse.Success)
            {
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
            Sent = false;
        }
    }
}
