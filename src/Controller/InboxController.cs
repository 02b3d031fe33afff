using System.Collections.Generic;
using GameProtocol.PRX;
using Model.Helper;
using Model.Interface;
using Model.Listener;
using Utilities;

namespace Controller
{
    /// <summary>
    /// Inbox controller: the inbox categories (PRX104), the messages of the system (index 0) and the
    /// personal (index 1) category (PRX106), a message's content (PRX105), deletion (PRX117) and the
    /// mail pushed by another player (PRX109). What was loaded is kept until ClearCacheInbox.
    /// The system category holds announcements (Type 1, opened at their Url); the personal one
    /// holds the types below.
    /// </summary>
    public class InboxController : UIController
    {
        private readonly string TAG = "InboxController";

        #region Message types
        /// <summary>
        /// A notice to the player: its content comes with PRX105 and shows as text.
        /// </summary>
        private const int TYPE_NOTICE = 0;

        /// <summary>
        /// A mail from another player (Player, DisplayName): the talk comes with PRX105.
        /// </summary>
        private const int TYPE_MAIL = 2;

        /// <summary>
        /// A friend request from another player (Player); Status 0 while it is not answered.
        /// </summary>
        private const int TYPE_FRIEND_REQUEST = 3;
        #endregion

        /// <summary>
        /// How many messages (PRX106) or talks (PRX105) are asked for at once.
        /// </summary>
        private const int NUMBER_GET = 20;

        #region Cache
        private Cate[] Cates;
        private List<Annoucement> AnnsSystem;
        private List<Annoucement> AnnsUser;
        private int TotalSystem;
        private int TotalUser;
        private string strTypeInboxSystem;
        private string strTypeInboxUser;
        #endregion

        private string Uname_detail;
        private string DisplayName_detail;

        private string Uname_sendMail;
        private string DisplayName_sendMail;

        public override void StartController(IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(SendPRX104));
            RegisterEventHandler(new EventHandler(SendPRX_106));
            RegisterEventHandler(new EventHandler(SendPRX105_System));
            RegisterEventHandler(new EventHandler(SendPRX105_User));
            RegisterEventHandler(new EventHandler(DeleteInboxMsg));
            RegisterEventHandler(new EventHandler(DeleteAllPersonalInboxHandle));
            RegisterEventHandler(new EventHandler(UpdateTotalInCate));
            RegisterEventHandler(new EventHandler(ClearCacheInbox));
            RegisterEventHandler(new EventHandler(Click_ReplyMessage));
            RegisterPushController("PRX", this);
        }

        public override void HandlePush(string coderun, Dictionary<byte, object> Data)
        {
            if (coderun.Equals("PRX109"))
            {
                PRX109HandlePush(Data);
            }
        }

        #region PRX109 push
        private void PRX109HandlePush(Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Push PRX109");
            PRX109_Push push = new PRX109_Push(data);

            Uname_sendMail = push.Username;
            DisplayName_sendMail = push.DisplayName;

            // The personal list kept is older than this mail: the next one is asked for.
            AnnsUser = null;

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("username", push.Username);
            param.Add("displayname", push.DisplayName);
            param.Add("message", push.Message);
            View.OnUpdateUI("ViewMessagePRX109", param);
        }

        private void Click_ReplyMessage(Dictionary<string, object> param)
        {
            if (string.IsNullOrEmpty(Uname_sendMail))
            {
                return;
            }

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("username", Uname_sendMail);
            dic.Add("DisplayName", DisplayName_sendMail);
            View.OnUpdateUI("WrittingMessages", dic);
        }
        #endregion

        #region PRX104
        private void SendPRX104(Dictionary<string, object> param)
        {
            bool isRequest = (bool)param["isRequest"];
            if (!isRequest && Cates != null)
            {
                CallReceivePRX104();
                return;
            }

            DataListener listener = new DataListener(PRX104HandleResponse);
            PRX_ANNSCATE_Request request = new PRX_ANNSCATE_Request
            {
                Path = LinkFixHelper.linkPRX104,
                Function = "get_list_cate",
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void PRX104HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX104");
            PRX_ANNSCATE_Response response = new PRX_ANNSCATE_Response(data);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "PRX104: " + response.ErrorMsg);
                return;
            }

            Cates = response.Cates ?? new Cate[0];

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("numhot", response.NumHot);
            View.OnUpdateUI("ReceiveNumHotPRX104", param);

            CallReceivePRX104();
        }

        private void CallReceivePRX104()
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("cate", Cates);
            View.OnUpdateUI("ReceivePRX104", param);
        }
        #endregion

        #region PRX106
        //0 he thong
        //1 user
        private void SendPRX_106(Dictionary<string, object> param)
        {
            int index = (int)param["index"];
            string strTypeInbox = (string)param["strTypeInbox"];

            if (index == 0)
            {
                strTypeInboxSystem = strTypeInbox;
                if (AnnsSystem != null)
                {
                    CallReceivePRX106(AnnsSystem, TotalSystem, strTypeInboxSystem);
                    return;
                }
            }
            else
            {
                strTypeInboxUser = strTypeInbox;
                if (AnnsUser != null)
                {
                    CallReceivePRX106(AnnsUser, TotalUser, strTypeInboxUser);
                    return;
                }
            }

            if (Cates == null || index >= Cates.Length)
            {
                Logger.LogError(TAG, "SendPRX_106: no category " + index);
                return;
            }

            DataListener listener = new DataListener(index == 0
                ? new HandleResponse(PRX106SystemHandleResponse)
                : new HandleResponse(PRX106UserHandleResponse));
            PRX_ANNSINCATE_Request request = new PRX_ANNSINCATE_Request
            {
                Path = LinkFixHelper.linkPRX106,
                Function = "get_list_announce",
                Username = index == 0 ? string.Empty : ClientHelper.UserInfo.UNAME,
                CId = Cates[index].CateId,
                Start = 0,
                Number = NUMBER_GET,
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void PRX106SystemHandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX106 system");
            PRX_ANNSINCATE_Response response = new PRX_ANNSINCATE_Response(data);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "PRX106: " + response.ErrorMsg);
                return;
            }

            AnnsSystem = new List<Annoucement>(response.Anns ?? new Annoucement[0]);
            TotalSystem = response.Total;
            CallReceivePRX106(AnnsSystem, TotalSystem, strTypeInboxSystem);
        }

        private void PRX106UserHandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX106 user");
            PRX_ANNSINCATE_Response response = new PRX_ANNSINCATE_Response(data);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "PRX106: " + response.ErrorMsg);
                return;
            }

            AnnsUser = new List<Annoucement>(response.Anns ?? new Annoucement[0]);
            TotalUser = response.Total;
            CallReceivePRX106(AnnsUser, TotalUser, strTypeInboxUser);
        }

        private void CallReceivePRX106(List<Annoucement> anns, int total, string typeCate)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("total", total);
            param.Add("anns", anns.ToArray());
            param.Add("typeCate", typeCate);
            View.OnUpdateUI("ReceivePRX106", param);
        }
        #endregion

        #region PRX105
        private void SendPRX105_System(Dictionary<string, object> param)
        {
            int posLst = (int)param["posLst"];
            if (AnnsSystem == null || posLst >= AnnsSystem.Count)
            {
                return;
            }

            Annoucement ann = AnnsSystem[posLst];
            NotiContent.AddReadSysMessageId(ann.Id);

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic.Add("posLst", posLst);
            dic.Add("tittle", ann.Title);
            dic.Add("url", ann.Url);
            View.OnUpdateUI("ReceivePRX105_System", dic);
        }

        private void SendPRX105_User(Dictionary<string, object> param)
        {
            int posLst = (int)param["posLst"];
            if (AnnsUser == null || posLst >= AnnsUser.Count)
            {
                return;
            }

            Annoucement ann = AnnsUser[posLst];
            Dictionary<string, object> dic = new Dictionary<string, object>();
            switch (ann.Type)
            {
                case TYPE_FRIEND_REQUEST:
                    dic.Add("status", ann.Status);
                    dic.Add("username", ann.Player);
                    dic.Add("tittle", ann.Title);
                    dic.Add("total", TotalUser);
                    View.OnUpdateUI("ShowPopupAddFriend", dic);
                    break;
                case TYPE_NOTICE:
                    MarkRead(posLst);
                    dic.Add("Tittle", ann.Title);
                    dic.Add("total", TotalUser);
                    View.OnUpdateUI("ViewWebViewInboxUser", dic);
                    SendPRX105(ann, new HandleResponse(PRX105NoticeHandleResponse));
                    break;
                case TYPE_MAIL:
                default:
                    MarkRead(posLst);
                    Uname_detail = ann.Player;
                    DisplayName_detail = ann.DisplayName;
                    View.OnUpdateUI("ShowPopUpContent", dic);
                    SendPRX105(ann, new HandleResponse(PRX105UserHandleResponse));
                    break;
            }
        }

        private void SendPRX105(Annoucement ann, HandleResponse handler)
        {
            DataListener listener = new DataListener(handler);
            PRX_ANNSDETAIL_Request request = new PRX_ANNSDETAIL_Request
            {
                Path = LinkFixHelper.linkPRX106,
                Function = "get_detail_announce",
                Username = ClientHelper.UserInfo.UNAME,
                CId = ann.Id,
                NumGet = NUMBER_GET,
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void PRX105NoticeHandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX105");
            PRX_ANNSDETAIL_Response response = new PRX_ANNSDETAIL_Response(data);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "PRX105: " + response.ErrorMsg);
                return;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("Talkings", response.Talkings ?? new PRX_ANNSDETAIL_Response.Talking[0]);
            View.OnUpdateUI("ReceivePRX105", param);
        }

        private void PRX105UserHandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX105 user");
            PRX_ANNSDETAIL_Response response = new PRX_ANNSDETAIL_Response(data);

            PRX_ANNSDETAIL_Response.Talking[] talkings = response.Talkings;
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "PRX105: " + response.ErrorMsg);
                talkings = null;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("Talkings", talkings ?? new PRX_ANNSDETAIL_Response.Talking[0]);
            param.Add("total", TotalUser);
            param.Add("username", Uname_detail);
            param.Add("DisplayName", DisplayName_detail);
            View.OnUpdateUI("ReceivePRX105_User", param);
        }

        /// <summary>
        /// Marks an opened personal message read: it leaves the unread total of its category.
        /// </summary>
        private void MarkRead(int posLst)
        {
            Annoucement ann = AnnsUser[posLst];
            if (ann.Status == 0)
            {
                ann.Status = 1;
                if (TotalUser > 0)
                {
                    TotalUser--;
                }
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("posLst", posLst);
            param.Add("isactive", false);
            View.OnUpdateUI("DisableMessageNew", param);
        }

        /// <summary>
        /// The friend request at posLst was accepted: it counts as read.
        /// </summary>
        private void UpdateTotalInCate(Dictionary<string, object> param)
        {
            int posLst = (int)param["posLst"];
            if (AnnsUser != null && posLst < AnnsUser.Count && AnnsUser[posLst].Status == 0)
            {
                AnnsUser[posLst].Status = 1;
                if (TotalUser > 0)
                {
                    TotalUser--;
                }
            }
            CallUpdateTotalInCate();
        }

        private void CallUpdateTotalInCate()
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("total", TotalUser);
            View.OnUpdateUI("UpdateTotalInCate", param);
        }
        #endregion

        #region PRX117
        private void DeleteInboxMsg(Dictionary<string, object> param)
        {
            int posLst = (int)param["posLst"];
            if (AnnsUser == null || posLst >= AnnsUser.Count)
            {
                return;
            }

            Annoucement ann = AnnsUser[posLst];
            DataListener listener = new DataListener((string coderun, Dictionary<byte, object> data) => PRX117DeleteHandleResponse(ann, data));
            PRX117_Request request = new PRX117_Request
            {
                Function = "delete_inbox",
                Username = ClientHelper.UserInfo.UNAME,
                CId = ann.Id,
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void PRX117DeleteHandleResponse(Annoucement ann, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX117");
            PRX117_Response response = new PRX117_Response(data);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "PRX117: " + response.ErrorMsg);
                return;
            }

            int posLst = AnnsUser != null ? AnnsUser.IndexOf(ann) : -1;
            if (posLst < 0)
            {
                return;
            }

            AnnsUser.RemoveAt(posLst);
            if (ann.Status == 0 && TotalUser > 0)
            {
                TotalUser--;
            }

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("posLst", posLst);
            View.OnUpdateUI("FinishDeleteMsg", param);
            CallUpdateTotalInCate();
        }

        private void DeleteAllPersonalInboxHandle(Dictionary<string, object> param)
        {
            if (Cates == null || Cates.Length < 2)
            {
                return;
            }

            DataListener listener = new DataListener(PRX117DeleteAllHandleResponse);
            PRX117_Request request = new PRX117_Request
            {
                Function = "delete_all_inbox",
                Username = ClientHelper.UserInfo.UNAME,
                CId = Cates[1].CateId,
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void PRX117DeleteAllHandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX117 all");
            PRX117_Response response = new PRX117_Response(data);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "PRX117: " + response.ErrorMsg);
                return;
            }

            AnnsUser = new List<Annoucement>();
            TotalUser = 0;

            View.OnUpdateUI("DeleteAllPersonalInboxUpdater", new Dictionary<string, object>());
            CallUpdateTotalInCate();
        }
        #endregion

        private void ClearCacheInbox(Dictionary<string, object> param)
        {
            Cates = null;
            AnnsSystem = null;
            AnnsUser = null;
            TotalSystem = 0;
            TotalUser = 0;
        }

        #region EVENT HANDLE
        public override void OnDestroy(Dictionary<string, object> param)
        {
            Logger.Log(TAG, "OnDestroy: --------------");
            base.OnDestroy(param);
            RemovePushController("PRX", this);
        }
        #endregion
    }
}
