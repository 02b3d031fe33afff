using System;
using System.Collections.Generic;
using FRI = GameProtocol.FRI;
using CMN = GameProtocol.CMN;
using View;
using Network;
using Model.Listener;
using Model.Helper;
using SimpleJSON;

namespace Controller
{
    public class FBController : UIController
    {

        private enum CurrentFBAction
        {
            INVITE,
            SHARE_FEED,
        }
        public delegate void CallbackEventHandler(string msg, bool isOK, string[] toID);
        public event CallbackEventHandler CallbackInvite;
        private FacebookHelper FB;
        private bool setListener;
        private bool CallLogin;
        private int TotalFriends;
        private long CashInviteFriend;
        private FBViewScript.FBInviteType curInviteType;
        private CurrentFBAction curAct;

        private List<FacebookHelper.FacebookInvitableFriend> friendsList;
        private string[] invitedFriendFromServer;
        private string invitedFriendSendToServer;
        private readonly int STEP = 20;
        private List<string> friendsList_cache_to_invite_all = new List<string>();
        private List<string> friendList_cache_name_to_invite_all = new List<string>();

        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            RegisterEventHandler(TryToInviteFBFriend);
            RegisterEventHandler(ShareFeed);
            RegisterEventHandler(RequestNextFriendPage);
            RegisterEventHandler(SendInvitation);
            FB = FacebookHelper.Instance; 
        }

        public void TryToInviteFBFriend(Dictionary<string, object> param)
        {
            curInviteType = (FBViewScript.FBInviteType)param["type"];

            UnityEngine.Debug.Log("TryToInviteFBFriend: curInviteType: " + curInviteType);

            UnityEngine.Debug.Log("FBListController: TryToInviteFBFriend");
            curAct = CurrentFBAction.INVITE;
            int index = -1;
            if (curInviteType == FBViewScript.FBInviteType.COIN)
            {
                index = 0;
            }
            else if (curInviteType == FBViewScript.FBInviteType.SPIN)
            {
                index = 1;
            }
            CurrentFBActionIndex = index;
            RequestFRI6CheckInviteAvailable(index);
        }

        public void ShareFeed(Dictionary<string, object> param)
        {
            UnityEngine.Debug.Log("FBListController: ShareFeed");
            if (!setListener)
            {
                UnityEngine.Debug.Log("FBListController: ShareFeed: Set Listener");
                setListener = true;
                CallLogin = false;
            }
            curAct = CurrentFBAction.SHARE_FEED;
            if (FB.IsInitialized)
            {
                if (FB.IsLoggedIn)
                {
                    UnityEngine.Debug.Log("FBListController: IsLoggedIn, ShareFeed!!!");
                    FB.OpenFBFeedDialog(OnPostFeed);
                }
                else
                {
                    UnityEngine.Debug.Log("FBListController: Is Not Logged In, Login Now!!!");
                    if (!CallLogin)
                    {
                        CallLogin = true;
                        FB.LoginFB(OnFacebookLogin);
                    }
                }
            }

        }

        public void RequestNextFriendPage(Dictionary<string, object> param)
        {
            if (friendsList.Count != 0)
            {
                ShowNextFriendPage();
            }
        }

        private int total_invite = -1;
        private List<string[]> ListInvite = new List<string[]>();
        private List<string[]> ListInviteName = new List<string[]>();
        public string[] toUserFBID = new string[1];
        public void SendInvitation(Dictionary<string, object> param)
        {
            string[] toID = (string[])param["toID"];
            string[] names = (string[])param["names"];
            bool is_selected_all = (bool)param["is_selected_all"];

            if (is_selected_all == true && toID.Length < TotalFriends)
            {
                int tmpSize = friendsList_cache_to_invite_all.Count;

                toID = new string[friendsList_cache_to_invite_all.Count];
                names = new string[friendList_cache_name_to_invite_all.Count];
                for (int i = 0; i < toID.Length && i < names.Length; i++)
                {
                    toID[i] = friendsList_cache_to_invite_all[i];
                    names[i] = friendList_cache_name_to_invite_all[i];
                }
            }

            invitedFriendSendToServer = UtilEnCode(names);


            int total = toID.Length;
            if (total > 50)
            {
                ListInvite.Clear();
                total_invite = 0;
                int i = 0;
                int p = 0;
                string[] temp_invite = new string[50];
                string[] temp_invite_name = new string[50];
                while (total > 0 && p < toID.Length && p < 50)
                {
                    temp_invite[i] = toID[p];
                    temp_invite_name[i] = names[p];
                    i++;
                    p++;
                    total--;
                    if (i >= 50)
                    {
                        ListInvite.Add(temp_invite);
                        ListInviteName.Add(temp_invite_name);
                        temp_invite = new string[total > 50 ? 50 : total];
                        i = 0;
                    }
                }
                InviteFacebook(100);
            }
            else
            {
                FB.InviteFBFriend(null, toID, result =>
                {
                    JSONNode json = JSON.Parse(result.Text);
                    if (!string.IsNullOrEmpty(result.Error) || (json["error_code"] != null && json["error_message"] != null))
                    {
                        LogToPhone("Invite Error: " + result.Error);
                        Dictionary<string, object> errParam = new Dictionary<string, object>();
                        errParam.Add("msg", LangHelper.GetText("facebook_invite_err"));
                        View.OnUpdateUI("OnFail", errParam);
                        return;
                    }
                    if (json["cancelled"] == null)
                    {
                        if (CurrentFBActionIndex == 1)// fromSpin
                            RequestFRI3InviteFriend(TotalFriends, TotalFriends);
                        else
                            RequestFRI3InviteFriend(is_selected_all == true ? 100 : json["to"].Count, TotalFriends);
                    }
                    else
                    {
                        View.OnUpdateUI("OnCancel", null);
                    }

                });
            }
        }

        private void InviteFacebook(int friend_count)
        {
            if (ListInvite.Count < 0)
                return;
            FB.InviteFBFriend(null, ListInvite[0], result =>
            {
                JSONNode json = JSON.Parse(result.Text);
                if (!string.IsNullOrEmpty(result.Error) || (json["error_code"] != null && json["error_message"] != null))
                {
                    LogToPhone("Invite Error: " + result.Error);
                    Dictionary<string, object> errParam = new Dictionary<string, object>();
                    errParam.Add("msg", LangHelper.GetText("facebook_invite_err"));
                    View.OnUpdateUI("OnFail", errParam);
                    return;
                }
                if (json["cancelled"] == null)
                {
                    if (CurrentFBActionIndex == 1)       // fromSpin
                        RequestFRI3InviteFriend(TotalFriends, TotalFriends);
                    else
                        RequestFRI3InviteFriend(friend_count, TotalFriends);
                }
                else
                {
                    View.OnUpdateUI("OnCancel", null);
                }

            });

        }

        public void SendInviteFBUserIngame(string[] toID,FBViewScript.FBInviteType type)
        {
            curInviteType = type;
            toUserFBID = toID;
            FB = FacebookHelper.Instance;
            FB.InviteFBFriend(null, toID, result =>
            {
                JSONNode json = JSON.Parse(result.Text);

                if (!string.IsNullOrEmpty(result.Error) || (json["error_code"] != null && json["error_message"] != null))
                {
                    CallbackInvite(result.Error, false, toUserFBID);
                    return;
                }

                if (json["cancelled"] == null)
                {
                    CallbackInvite(string.Empty, true, toUserFBID);
                }

            });
        }

        /// <summary>
        /// Callback of LoginFB
        /// </summary>
        /// <param name="result"></param>
        private void OnFacebookLogin(FBResult result)
        {
            UnityEngine.Debug.Log("FBListController: OnFacebookLogin IsLoggedIn: " + FB.IsLoggedIn);
            LogToPhone("Login done");
            if (result.Error != null)
            {
                UnityEngine.Debug.Log("FBListController: OnFacebookLogin Error: " + result.Error);
                LogToPhone("Login Error: " + result.Error);
            }

            if (FB.IsLoggedIn)
            {
                switch (curAct)
                {
                    case CurrentFBAction.INVITE:
                        UnityEngine.Debug.Log("FBListController: OnFacebookLogin: CheckFriendPermission");
                        FB.CheckFriendPermission(HandleCheckPermissionListener);
                        break;

                    case CurrentFBAction.SHARE_FEED:
                        UnityEngine.Debug.Log("FBListController: OnFacebookLogin: OpenFBFeedDialog");
                        FB.OpenFBFeedDialog(OnPostFeed);
                        break;
                }

            }
            else
            {
                CallLogin = false;
                Dictionary<string, object> param = new Dictionary<string, object>();
                if (!string.IsNullOrEmpty(result.Error))
                {
                    param.Add("msg", result.Error);
                }
                else
                {
                    param.Add("msg", LangHelper.GetText("home_login_fb_fail"));
                }
                View.OnUpdateUI("OnFail", param);
            }
        }

        private void HandleCheckPermissionListener(bool passAble)
        {
            if (passAble)
            {
                OpenSelectDialog();
                ShowLoading(true);
                checkAndGetFBUserName();
                if (curInviteType == FBViewScript.FBInviteType.COIN)
                {
                    RequestCMN2GetCashInviteFriend();
                }
                else if (curInviteType == FBViewScript.FBInviteType.SPIN)
                {
                    GetInvitableFriend();
                }
            }
            else
            {
                CallLogin = false;
                FB.API(
                    "me/permissions",
                    Facebook.HttpMethod.DELETE,
                    RemovePermissionCallback
                );
                FB.LogoutFB();
            }
        }

        private void checkAndGetFBUserName()
        {
            if (UnityEngine.PlayerPrefs.GetInt("didSendAllFB", 0) == 0)
            {
                FB.API("/me?fields=name", Facebook.HttpMethod.GET, GetFBDataCallback);
            }
        }

        private void GetFBDataCallback(FBResult result)
        {
            JSONNode json = JSON.Parse(result.Text);
            checkAndSendFullFBInvitableFriends((string)json["name"]);
        }

        private void checkAndSendFullFBInvitableFriends(string userName)
        {
            FB.LoadInvitableFriends((isSuccess, friendList) =>
            {
                if (isSuccess)
                {
                    string[] flist = new string[friendList.Count];
                    for (int i = 0; i < flist.Length; i++) flist[i] = friendList[i].FacebookName;
                    RequestFRI7SendAllInvitableFriends(userName, flist);
                }
            });
        }

        private void RemovePermissionCallback(FBResult result)
        {
            if (!string.IsNullOrEmpty(result.Error))
            {
                UnityEngine.Debug.Log("Error Response:\n" + result.Error);
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("msg", LangHelper.GetText("home_login_fb_fail"));
                View.OnUpdateUI("OnFail", param);
            }
            else
            {
                UnityEngine.Debug.Log("RemovePermissionCallback was successful!");
                UnityEngine.Debug.Log("Result: " + result.Text);
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("msg", LangHelper.GetText("lobby_invite_permission_require"));
                View.OnUpdateUI("OnFail", param);
            }
        }

        private void OnPostFeed(FBResult result)
        {
            UnityEngine.Debug.Log("Feed txt: " + result.Text);
            LogToPhone("Feed txt: " + result.Text);
            if (!string.IsNullOrEmpty(result.Error))
            {
                LogToPhone("Feed Error: " + result.Error);
                LogToPhone("a1");
                Dictionary<string, object> param = new Dictionary<string, object>();
                LogToPhone("a2");
                param.Add("msg", result.Error);
                LogToPhone("a3");
                View.OnUpdateUI("OnFail", param);
                LogToPhone("a4");
            }
            else
            {
                JSONNode json = JSON.Parse(result.Text);
                if (json["cancelled"] == null)
                {
                    LogToPhone("b1");
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    LogToPhone("b2");
                    param.Add("msg", LangHelper.GetText("lobby_share_feed_success"));
                    LogToPhone("b3");
                    View.OnUpdateUI("OnSuccess", param);
                    LogToPhone("b4");
                }
                else
                {
                    LogToPhone("z1");
                    View.OnUpdateUI("OnCancel", null);
                    LogToPhone("z2");
                }

            }
        }

        private void RequestFRI3InviteFriend(int invitedFriends, int totalFriends)
        {
            int iType = curInviteType == FBViewScript.FBInviteType.COIN ? 0 : 1;

            DataListener dataListener = new DataListener(FRI3HandleResponse);
            FRI.FRI3_Request request = new FRI.FRI3_Request
            {
                InviteType = iType,
                NumInvitedFriends = invitedFriends,
                TotalFriendsFacebook = totalFriends,
                SenderId = dataListener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, dataListener);
        }

        private int CurrentFBActionIndex = -1;

        private void RequestFRI4SendInvitedUsers()
        {
            DataListener dataListener = new DataListener(FRI4HandleResponse);
            FRI.FRI4_Request request = new FRI.FRI4_Request
            {
                ListFBUsers = invitedFriendSendToServer,
                TotalFriendsFacebook = TotalFriends,
                SenderId = dataListener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, dataListener);
        }

        private void RequestFRI5GetInvitedFBUser()
        {
            DataListener dataListener = new DataListener(FRI5HandleResponse);
            FRI.FRI5_Request request = new FRI.FRI5_Request
            {
                SenderId = dataListener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, dataListener);
        }

        private void RequestFRI6CheckInviteAvailable(int iType)
        {
            DataListener dataListener = new DataListener(FRI6HandleResponse);
            FRI.FRI6_Request request = new FRI.FRI6_Request
            {
                InviteType = iType,
                SenderId = dataListener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, dataListener);
        }

        private void RequestFRI7SendAllInvitableFriends(string facebookUsername, string[] invitableFriendNames)
        {
            DataListener dataListener = new DataListener(FRI7HandleResponse);
            FRI.FRI7_Request request = new FRI.FRI7_Request
            {
                FBFullname = facebookUsername,
                ListFBUsers = invitableFriendNames,
                SenderId = dataListener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, dataListener);
        }

        private void RequestCMN2GetCashInviteFriend()
        {
            DataListener dataListener = new DataListener(CMN2HandleResponse);
            CMN.CMN2_V2_Request request = new CMN.CMN2_V2_Request
            {
                SenderId = dataListener.GetHashCode()
            };
            NetworkConnector.SendOperation(request, dataListener);
        }

        private void FRI3HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            UnityEngine.Debug.LogWarning("------ FRI3Response ------");
            FRI.FRI3_Response res = new FRI.FRI3_Response(data);
            if (res.ErrorCode != 0)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("msg", res.ErrorMsg);
                View.OnUpdateUI("OnFail", param);
            }
            else
            {
                if (curInviteType == FBViewScript.FBInviteType.COIN) RequestFRI4SendInvitedUsers();
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("response", res);
                View.OnUpdateUI("OpenDialog", param);
            }
        }

        private void FRI4HandleResponse(string coderun, Dictionary<byte, object> data)
        {
        }

        private void FRI5HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            FRI.FRI5_Response res = new FRI.FRI5_Response(data);
            if (res.ErrorCode != 0)
            {

                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("msg", res.ErrorMsg);
                View.OnUpdateUI("OnFail", param);
            }
            else
            {
                invitedFriendFromServer = UtilDeCode(res.ListFBUsers);
                MonoBehaviourHelper.Instance.ExecuteIEnumerator(NGUIDebugLogIE("iufs: " + res.ListFBUsers));
                MonoBehaviourHelper.Instance.ExecuteIEnumerator(GetInvitableFriendIE());
            }

        }

        private void FRI6HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            FRI.FRI6_Response res = new FRI.FRI6_Response(data);
            MonoBehaviourHelper.Instance.ExecuteIEnumerator(NGUIDebugLogIE("FRI6: ec:"+ res.ErrorCode+", em:"+ res.ErrorMsg + ", cbff: " + res.ConditionBonusFriendFB));
            if (res.ErrorCode != 0 || !res.ConditionBonusFriendFB)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("msg", res.ErrorMsg);
                View.OnUpdateUI("OnFail", param);
            }
            else
            {
                MonoBehaviourHelper.Instance.ExecuteIEnumerator(TryToInviteIE());
            }
        }

        private void FRI7HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            FRI.FRI7_Response res = new FRI.FRI7_Response(data);
            if (res.ErrorCode == 0)
            {
                MonoBehaviourHelper.Instance.ExecuteIEnumerator(RegisterSendAllInvitableFriendsSuccess());
            }
        }

        private void CMN2HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            CMN.CMN2_V2_Response res = new CMN.CMN2_V2_Response(data);
            if (res.ErrorCode != 0)
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("msg", res.ErrorMsg);
                View.OnUpdateUI("OnFail", param);
            }
            else
            {
                CashInviteFriend = res.CashInviteFriend;
                RequestFRI5GetInvitedFBUser();
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("CashInviteFriend", CashInviteFriend);
                param.Add("MaxInviteFriend", res.MaxInviteFriendNumber);
                View.OnUpdateUI("UpdateCashInviteFriend", param);
            }
        }

        private System.Collections.IEnumerator CacheUserInfoIE(string uname, string displayName, string pass, string session,
                                                                        Model.Helper.ClientHelper.UserInfo.LoginType type,
                                                                        long cashGold, long cashSilver)
        {
            Model.Helper.ClientHelper.UserInfo.SetUserInfo(uname, displayName, pass, session, type, cashGold, cashSilver);
            yield return null;
        }

        private System.Collections.IEnumerator GetInvitableFriendIE()
        {
            GetInvitableFriend();
            yield return null;
        }

        private void GetInvitableFriend()
        {
            FB.LoadInvitableFriends((isSuccess, friendList) =>
            {
                if (isSuccess)
                {
                    ShowLoading(false);

                    friendsList = friendList;
                    friendsList_cache_to_invite_all.Clear();
                    friendList_cache_name_to_invite_all.Clear();
                    for (int i = 0; i < friendList.Count; i++)
                    {
                        friendsList_cache_to_invite_all.Add(friendsList[i].Id);
                        friendList_cache_name_to_invite_all.Add(friendsList[i].FacebookName);
                    }
                    if (curInviteType == FBViewScript.FBInviteType.COIN)
                    {
                        if (invitedFriendFromServer.Length == friendList.Count && friendList.Count != 0)
                        {
                            View.OnUpdateUI("InvitedAllToday", null);
                            return;
                        }
                        else
                        {
                            for (int i = 0; i < invitedFriendFromServer.Length; i++)
                            {
                                for (int j = friendList.Count - 1; j >= 0; j--)
                                {
                                    if (friendList[j].FacebookName.Equals(invitedFriendFromServer[i]))
                                    {
                                        friendList.RemoveAt(j);
                                        friendList_cache_name_to_invite_all.RemoveAt(j);
                                        friendsList_cache_to_invite_all.RemoveAt(j);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    UpdateTotalFriends(friendList.Count);
                    ShowNextFriendPage();
                }
                else
                {
                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("msg", LangHelper.GetText("lobby_invite_get_friends_fail"));
                    View.OnUpdateUI("OnFail", param);
                }
            });
        }
        private System.Collections.IEnumerator TryToInviteIE()
        {
            if (!setListener)
            {
                setListener = true;
                CallLogin = false;
            }
            if (FB.IsInitialized)
            {
                if (FB.IsLoggedIn)
                {
                    FB.CheckFriendPermission(HandleCheckPermissionListener);
                }
                else
                {
                    if (!CallLogin)
                    {
                        CallLogin = true;
                        FB.LoginFB(OnFacebookLogin);
                    }
                }
            }
            yield return null;
        }

        private System.Collections.IEnumerator RegisterSendAllInvitableFriendsSuccess()
        {
            UnityEngine.PlayerPrefs.SetInt("didSendAllFB", 1);
            yield return null;
        }

        private System.Collections.IEnumerator NGUIDebugLogIE(string msg)
        {
            yield return null;
        }

        private void LogToPhone(string msg)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("msg", msg);
            View.OnUpdateUI("LogToPhone", param);
        }

        private void OpenSelectDialog()
        {
            View.OnUpdateUI("OpenSelectDialog", null);
        }

        private void ShowLoading(bool show)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("show", show);
            View.OnUpdateUI("ShowLoading", param);
        }

        private void UpdateTotalFriends(int TotalFriends)
        {
            this.TotalFriends = TotalFriends;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("totalFriends", TotalFriends);
            View.OnUpdateUI("UpdateTotalFriends", param);
        }

        private void ShowNextFriendPage()
        {
            int SHOW_COUNT = (STEP < friendsList.Count) ? STEP : friendsList.Count;
            FacebookHelper.FacebookInvitableFriend[] pkg = new FacebookHelper.FacebookInvitableFriend[SHOW_COUNT];
            for (int i = 0; i < SHOW_COUNT; i++)
            {
                pkg[i] = friendsList[i];
            }
            friendsList.RemoveRange(0, SHOW_COUNT);
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("friends", pkg);
            View.OnUpdateUI("ShowNextFriendPage", param);
        }

        public override void OnDestroy(Dictionary<string, object> param)
        {
            base.OnDestroy(param);
        }

        private string[] UtilDeCode(string code)
        {
            return code.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }
        private string UtilEnCode(string[] codes)
        {
            return string.Join("|", codes) + '|';
        }
    }
}
