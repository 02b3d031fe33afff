using UnityEngine;
using System.Collections.Generic;

using System.Text;
using GameProtocol;
using GameProtocol.GME;
using Model.Listener;
using Network;


using System.Text.RegularExpressions;
namespace Controller
{
    public class InviteFriendPlayGameController : UIController
    {
        public static readonly string TAG = "InviteFriendPlayGameController";
        private GME3_Response.PlayerInfo[] AllPlayer = null, CurPlayer = null;
        private GME3_Response.PlayerInfo[] PlayerComunication = null,
            PlayerOnline = null, ArrPlayerView = null;
        
        private List<string> strUname = new List<string>();
        private List<string> strDisplay = new List<string>();
        private List<GME3_Response.PlayerInfo> lstPlayerView = new List<GME3_Response.PlayerInfo>();
        private int _Type;
        private int start;
        private int numget;

        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            RegisterEventHandler(CallGME3);
            RegisterEventHandler(UpdateUserSelect);
            RegisterEventHandler(SearchUserOnChange);
            RegisterEventHandler(Click_SearchFriend);
            RegisterEventHandler(Click_SearchAll);
            RegisterEventHandler(GetNextPage);
            RegisterEventHandler(ClearData);
            RegisterEventHandler(ClickUnSelectAll);
            RegisterEventHandler(ClickSelectAll);
            RegisterEventHandler(CallSendGME7);
        }

        public override void HandleNetworkMessage(Model.Broadcast.MessageType Type, object Msg)
        {
            Utilities.Logger.Log(TAG, "HandleNetworkMessage: type = " + Type.ToString());
            if (Type == Model.Broadcast.MessageType.Ready)
            {
            }
            else if (Type == Model.Broadcast.MessageType.Push)
            {
            }
        }

        public override void HandlePush(string coderun, Dictionary<byte, object> Data)
        {
            base.HandlePush(coderun, Data);
        }

        private void CallGME3(Dictionary<string, object> param)
        {
            _Type = (int)param["type"];
            int type = (int)param["type"];
            start = (int)param["start"];
            numget = (int)param["numget"];
            Dictionary<string, object> d = new Dictionary<string, object>();
            if (type == 2)
            {
                if (PlayerComunication != null)
                {

                    CurPlayer = PlayerComunication;
                    GME3_Response.PlayerInfo[] arr3 = GetPlayerComunication(CurPlayer);
                    d.Add("friend", arr3);
                    View.OnUpdateUI("ReceiveGME3_InviteFriene", d);
                    return;
                }
            }
            else
            {
                if (AllPlayer != null)
                {
                    if (_Type == 0)
                    {
                        CurPlayer = PlayerOnline;
                    }
                    else
                    {
                        CurPlayer = AllPlayer;
                    }

                    GME3_Response.PlayerInfo[] arr = GetPlayerComunication(CurPlayer);
                    d.Add("friend", arr);
                    View.OnUpdateUI("ReceiveGME3_InviteFriene", d);
                    return;
                }
                else
                {
                    type = 1;
                }
            }
            SendGME3(type);
        }

        private void SendGME3(int tpe)
        {
            DataListener dataListener = new DataListener(GME3HanderResponse);
            GME3_Request request = new GME3_Request()
            {
                Filter = string.Empty,
                Type = tpe,
                Start = 0,
                Numget = 100,
                SenderId = dataListener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, dataListener);
        }

        private void GME3HanderResponse(string coderun, Dictionary<byte, object> data)
        {
            Utilities.Logger.Log(TAG, "Response GME3HanderResponse");
            GME3_Response response = new GME3_Response(data);
            if (response.ErrorCode != 0)
            {
                return;
            }
            GME3_Response.PlayerInfo[] arr;
            if (_Type == 2)
            {
                PlayerComunication = response.infoPlayers;
                CurPlayer = PlayerComunication;
                arr = GetPlayerComunication(PlayerComunication);
            }
            else
            {
                AllPlayer = response.infoPlayers;
                PlayerOnline = GetPlayerOnline();

                if (_Type == 0)
                {
                    CurPlayer = PlayerOnline;
                }
                else
                {
                    CurPlayer = AllPlayer;
                }

                if (_Type == 0)
                { arr = GetPlayerComunication(PlayerOnline); }
                else
                { arr = GetPlayerComunication(AllPlayer); }
            }
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("friend", arr);
            View.OnUpdateUI("ReceiveGME3_InviteFriene", d);
        }

        private GME3_Response.PlayerInfo[] GetPlayerOnline()
        {
            GME3_Response.PlayerInfo[] arr;
            List<GME3_Response.PlayerInfo> lst = new List<GME3_Response.PlayerInfo>();
            if (AllPlayer != null)
            {
                for (int i = 0; i < AllPlayer.Length; i++)
                {
                     if (AllPlayer[i].State == 1 || AllPlayer[i].State == 2)
                        { lst.Add(AllPlayer[i]); }
                }
            }
            arr = lst.ToArray();
            return arr;
        }

        private GME3_Response.PlayerInfo[] GetPlayerComunication(GME3_Response.PlayerInfo[] Arr)
        {
            lstPlayerView.Clear();
            if (Arr.Length > start)
            {
                if (Arr.Length >= numget)
                {
                    for (int i = start; i < numget; i++)
                    {
                        lstPlayerView.Add(Arr[i]);
                    }
                }
                else
                {
                    for (int i = start; i < Arr.Length; i++)
                    {
                        lstPlayerView.Add(Arr[i]);
                    }
                }
            }

            return lstPlayerView.ToArray();
        }

        private void GetNextPage(Dictionary<string, object> param)
        {
            start = (int)param["start"];
            numget = (int)param["numget"];
            Dictionary<string, object> d = new Dictionary<string, object>();
            GME3_Response.PlayerInfo[] arr = GetPlayerComunication(CurPlayer);
            d.Add("friend", arr);
            if (arr.Length > 0)
            {
                View.OnUpdateUI("ReceiveGME3_InviteFriene", d);
            }
        }

        private void OnlineClick(Dictionary<string, object> param)
        {
            start = (int)param["start"];
            numget = (int)param["numget"];
            strUname.Clear();
            Dictionary<string, object> d = new Dictionary<string, object>();
            GME3_Response.PlayerInfo[] arr = GetPlayerComunication(CurPlayer);
            d.Add("friend", arr);
            if (arr.Length > 0)
            {
                View.OnUpdateUI("ReceiveGME3_InviteFriene", d);
            }
        }

        private void AllFriendClick(Dictionary<string, object> param)
        {

        }

        private void CommunicationClick(Dictionary<string, object> param)
        {

        }

        private void UpdateUserSelect(Dictionary<string, object> param)
        {
            bool select = (bool)param["select"];
            int index = (int)param["index"];
            Dictionary<string, object> d = new Dictionary<string, object>();
            if (select)
            {
                int countemty = 0;
                if (strUname.Count > 0)
                {
                    for (int i = 0; i < strUname.Count; i++)
                    {
                        if (CurPlayer[index].Username != strUname[i])
                        {
                            countemty++;
                        }
                    }

                    if (countemty == strUname.Count)
                    {
                        strUname.Add(CurPlayer[index].Username);
                        strDisplay.Add(CurPlayer[index].DisplayName);
                    }
                }
                else
                {
                    strUname.Add(CurPlayer[index].Username);
                    strDisplay.Add(CurPlayer[index].DisplayName);
                }
                d.Add("countUser", strUname.Count);
                View.OnUpdateUI("UpdateButtonSelectAll", d);
            }
            else
            {
                if (strUname.Count > 0)
                {
                    for (int i = 0; i < strUname.Count; i++)
                    {
                        if (CurPlayer[index].Username == strUname[i])
                        {                    
                            strUname.Remove(CurPlayer[index].Username);
                            strDisplay.Remove(CurPlayer[index].DisplayName);
                        }
                    }
                }
                d.Add("countUser", -1);
                View.OnUpdateUI("UpdateButtonSelectAll", d);
            }
            bool active = false;
            if (strUname.Count > 0)
            { active = true; }
            else
            { active = false; }
            Dictionary<string, object> d1 = new Dictionary<string, object>();
            d1.Add("isactive", active);
            View.OnUpdateUI("UpdateButtonInvite", d1);
        }

        private void ClickSelectAll(Dictionary<string, object> param)
        {
            int numUser = (int)param["numUser"];
            Debug.LogError("Search ALl :");
            if (CurPlayer != null)
            {
                for (int i = 0; i < numUser; i++)
                {
                    if (!strUname.Contains(CurPlayer[i].Username))
                    {
                        strUname.Add(CurPlayer[i].Username);
                    }
                }
            }
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("isSelect", true);
            View.OnUpdateUI("UpdateStateSelect", d);

            Dictionary<string, object> d1 = new Dictionary<string, object>();
            d1.Add("isactive", true);
            View.OnUpdateUI("UpdateButtonInvite", d1);
        }

        private void ClickUnSelectAll(Dictionary<string, object> param)
        {
            int numUser = (int)param["numUser"];
            strUname.Clear();
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("isSelect", false);
            View.OnUpdateUI("UpdateStateSelect", d);
            Dictionary<string, object> d1 = new Dictionary<string, object>();
            d1.Add("isactive", false);
            View.OnUpdateUI("UpdateButtonInvite", d1);
        }

        private string ConvertString(string str)
        {
            Regex regex = new Regex(@"\p{IsCombiningDiacriticalMarks}+");
            string temp = str.Normalize(NormalizationForm.FormD);
            return regex.Replace(temp, string.Empty).Replace('\u0111', 'd').Replace('\u0110', 'D');
        }

        private void SearchUserOnChange(Dictionary<string, object> param)
        {

        }

        private void Click_SearchFriend(Dictionary<string, object> param)
        {
            string str = ConvertString(ConvertString((string)param["str"])), result;
           
            int state = (int)param["state"];
            start = (int)param["start"];
            numget = (int)param["numget"];
            strUname.Clear();
            if (CurPlayer != null)
            {
                List<GME3_Response.PlayerInfo> lstLocal = new List<GME3_Response.PlayerInfo>();
                for (int i = 0; i < CurPlayer.Length; i++)
                {
                    result = ConvertString(ConvertString(CurPlayer[i].DisplayName));
                    if (result.ToLower().Contains(str.ToLower()))
                    {
                        lstLocal.Add(CurPlayer[i]);
                    }
                }

                Dictionary<string, object> d = new Dictionary<string, object>();
                ArrPlayerView = lstLocal.ToArray();
                CurPlayer = ArrPlayerView;
                d.Add("friend", GetPlayerComunication(ArrPlayerView));
                View.OnUpdateUI("ReceiveGME3_InviteFriene", d);
            }
        }
  
        private void Click_SearchAll(Dictionary<string, object> param)
        {
            int state = (int)param["state"];
            start = (int)param["start"];
            numget = (int)param["numget"];
            if (CurPlayer != null)
            {
                Dictionary<string, object> d = new Dictionary<string, object>();
                d.Add("friend", GetPlayerComunication(CurPlayer));
                View.OnUpdateUI("ReceiveGME3_InviteFriene", d);
            }
        }

        private void ClearData(Dictionary<string, object> param)
        {
            PlayerComunication = null;

            AllPlayer = null;
            PlayerOnline = null;
            lstPlayerView.Clear();
            ArrPlayerView = null;
            CurPlayer = null;
            strDisplay.Clear();
            strUname.Clear();
        }

        private void CallSendGME7(Dictionary<string, object> param)
        {
            int pos = (int)param["pos"];
            for (int i = 0; i < strUname.Count; i++)
            {
                SendGME7(strUname[i], pos);
            }

            strUname.Clear();
        }

        private void SendGME7(string userName, int pos)
        {
            DataListener dataListener = new DataListener(GME7HanderResponse);
            GME7_Request request = new GME7_Request()
            {
                Username = userName,
                Position = pos,
                SenderId = dataListener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, dataListener);
        }
        private void GME7HanderResponse(string coderun, Dictionary<byte, object> data)
        {
            Utilities.Logger.Log(TAG, "Response GME3HanderResponse");
            GME7_Response response = new GME7_Response(data);
            if (response.ErrorCode != 0)
            {
                return;
            }
           
            Dictionary<string, object> d = new Dictionary<string, object>();
            d.Add("msg", response.ErrorMsg);
            View.OnUpdateUI("ShowNotifyInviteSuccses", d);
        }
    }
}
