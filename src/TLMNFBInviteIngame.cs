/*
 * Fills one empty table seat with a randomly chosen invitable Facebook friend, lets the player
 * send that friend an app invite, and reports successful invites to the server. The constructor
 * loads the names already invited (FRI5) and sets the static Instance. FillUserFBOnView starts the
 * chain that loads the friend list, logging in first if needed, and seats a candidate. A coroutine
 * swaps a seated friend out after 300 seconds, and table seat events (ActionPlayerSitdown,
 * ActionPlayerStandup) remove or refill the shown friend. Invited and rotated-out names are kept
 * as concatenated strings that filter later candidates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Model.Helper;
using Model.Object;
using GameProtocol.FRI;
using Model.Interface;
using Network;
using Controller;
using Facebook;

public class TLMNFBInviteIngame
{
    /// <summary>
    /// Assigned by the constructor, so it refers to the most recently created instance.
    /// </summary>
    public static TLMNFBInviteIngame Instance;
    public delegate void CallbackInviteHandler(string msg);
    public event CallbackInviteHandler CallbackInvite;
    private IView view;
    private const string TAG = "FBInviteIngame";
    /// <summary>
    /// Holds one entry per seat, where 0 marks an empty seat; it must be set before a friend list
    /// arrives, because FindAEmptySeat reads it.
    /// </summary>
    public int[] PosOnServer;
    public int slotcount;
    /// <summary>
    /// Seat index of the shown friend, or -1 when none is seated; most methods branch on this
    /// value.
    /// </summary>
    public int position_fbuser = -1;
    /// <summary>
    /// Full names appended with no separator and checked with Contains, so a name counts as listed
    /// whenever it occurs as a substring of the joined text.
    /// </summary>
    private string ListInviteFriend = string.Empty;
    /// <summary>
    /// Names rotated out by the timer; cleared when no other candidates remain, so the cycle can
    /// start again.
    /// </summary>
    private string ListChangeInviteFriend = string.Empty;
    private List<FBUser> FBUsers;
    /// <summary>
    /// Maps a seat index to the friend shown there; it holds at most one entry, keyed by
    /// position_fbuser.
    /// </summary>
    private Dictionary<int, FBUser> FBUserObjs = new Dictionary<int, FBUser>();
    /// <summary>
    /// Handle to the running rotation coroutine, kept so that RemoveFBPlayerToSeat can stop it.
    /// </summary>
    private IEnumerator Schedule;
    public TLMNFBInviteIngame(IView view)
    {
        this.view = view;
        RequestFRI5GetInvitedFBUser();
        Instance = this;
    }

    #region fb function
    /// <summary>
    /// When the player is not logged in, the login callback makes the same Graph call, so the list
    /// loads on either path.
    /// </summary>
    private IEnumerator LoadFacebookFriendList()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("/me/invitable_friends?fields=id,first_name,last_name,picture.width(128).height(128)", 
                HttpMethod.GET, APIFBGetFriendListCallback);

        }
        else
        {
            FBLogin();
        }
        yield return null;
    }

    private void FBLogin()
    {
        FB.Login("email,public_profile,user_friends", LoginCallback);
    }

    void LoginCallback(FBResult result)
    {
        if (result.Error != null)
        {
            Utilities.Logger.LogError(TAG, result.Error);
            return;
        }
        Utilities.Logger.Log(TAG, "Login success");
        UnityEngine.Debug.LogError("LOGGIN SUCCESS");
        FB.API("/me/invitable_friends?fields=id,first_name,last_name,picture.width(128).height(128)",
               HttpMethod.GET, APIFBGetFriendListCallback);
    }

    public void InviteFBFriend(string msg, string[] toID, System.Action<FBResult> callback)
    {
        // A null message is replaced by a default invite text, and the callback may be null.
        msg = msg == null ? "Come play this great game!" : msg;
        FB.AppRequest(msg, toID, null, null, null, string.Empty, string.Empty, result=> {
            if (callback != null)
            {
                callback(result);
            }
        });
    }

    private void APIFBGetFriendListCallback(FBResult result)
    {
        UnityEngine.Debug.LogError("GET FRIEND LIST : " + result.Text);
        // An error or an empty body stops here without changing FBUsers or the seat.
        if (!string.IsNullOrEmpty(result.Error) || string.IsNullOrEmpty(result.Text))
        {
            Utilities.Logger.LogError(TAG, result.Error);
            return;
        }
        SimpleJSON.JSONNode jsonNode = SimpleJSON.JSONNode.Parse(result.Text);
        SimpleJSON.JSONArray data = jsonNode == null ? null : jsonNode["data"] as SimpleJSON.JSONArray;
        if (data == null)
        {
            return;
        }
        // Rebuilt on every successful call, keeping only friends who are neither invited nor
        // rotated out in this cycle.
        FBUsers = new List<FBUser>();
        for (int i = 0; i < data.Count; i++)
        {
            SimpleJSON.JSONNode singledata = data[i];
            SimpleJSON.JSONNode serviceobj = singledata["picture"]["data"];
            FBUser fbuser = new FBUser((string)singledata["id"], (string)singledata["first_name"],
                (string)singledata["last_name"], (string)serviceobj["url"]);
            if (!ListInviteFriend.Contains(fbuser.FullName) && !ListChangeInviteFriend.Contains(fbuser.FullName))
            {
                FBUsers.Add(fbuser);
            }
        }
        if (FBUsers.Count > 0)
        {
            int index_seat = FindAEmptySeat();
            // Only one friend is shown at a time, so nobody new is seated while position_fbuser is
            // set.
            if (index_seat != -1 && position_fbuser == -1)
            {
                // Random.Range with int bounds excludes the upper bound, so the pick is an index
                // from 0 to Count - 1.
                AddFBPlayerToSeat(index_seat, FBUsers[UnityEngine.Random.Range(0,FBUsers.Count)]);
            }
        }
        else if (ListChangeInviteFriend.Length > 0)
        {
            // With no candidates left but some names rotated out, the rotation list is emptied and
            // the friend list is reloaded so those friends come round again.
            ListChangeInviteFriend = string.Empty;
            FillUserFBOnView();
        }
    }
    #endregion

    #region logic 
    /// <summary>
    /// Returns the first seat whose entry is 0, or -1 when every seat is taken; for example, {5, 0,
    /// 0, 7} gives 1.
    /// </summary>
    private int FindAEmptySeat()
    {
        for (int i = 0; i < PosOnServer.Length; i++)
        {
            if (PosOnServer[i] == 0)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// After time seconds, the shown friend is recorded as rotated out and removed from the seat,
    /// then a new candidate is loaded.
    /// </summary>
    private IEnumerator ScheduleChangeInvite(int time)
    {
        yield return new UnityEngine.WaitForSeconds(time);
        FBUser user_temp = FBUserObjs[position_fbuser];
        ListChangeInviteFriend += user_temp.FullName;
        RemoveFBPlayerToSeat();
        FillUserFBOnView();
    }

    private void AddFBPlayerToSeat(int pos, FBUser fbuser)
    {
        position_fbuser = pos;
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("pos",pos);
        param.Add("fbuser", fbuser);
        view.OnUpdateUI("AddFBUserToEmptySeat", param);
        // Dictionary.Add throws on an existing key; a friend is only seated while position_fbuser
        // is -1, and removal deletes the entry.
        FBUserObjs.Add(pos, fbuser);
        // The friend is swapped for another candidate after 300 seconds.
        Schedule = ScheduleChangeInvite(300);
        MonoBehaviourHelper.Instance.ExecuteIEnumerator(Schedule);
    }

    public void RemoveFBPlayerToSeat()
    {
        // Does nothing when no friend is seated.
        if (position_fbuser != -1)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("pos", position_fbuser);
            view.OnUpdateUI("RemoveFBUserToEmptySeat", param);
            FBUserObjs.Remove(position_fbuser);
            position_fbuser = -1;
            MonoBehaviourHelper.Instance.KillCoroutine(Schedule);
        }
    }

    /// <summary>
    /// mời bạn bè
    /// </summary>
    public void EventInviteFBUserClicked(Dictionary<string, object> ctrlparam)
    {
        // Does nothing unless a friend is seated, since -1 is never a key.
        if (FBUserObjs.ContainsKey(position_fbuser))
        {

            FBUser temp = FBUserObjs[position_fbuser];
            string[] to_id = new string[] { temp.UserId };
            // The name is captured now, so the callback still knows who was invited if the seat
            // changes while the dialog is open.
            string username = temp.FullName;
            InviteFBFriend(null, to_id, new System.Action<FBResult> ((FBResult result) => {
                SimpleJSON.JSONNode jsonNode = SimpleJSON.JSON.Parse(result.Text);
                // && binds tighter than ||, so this counts as an error when result.Error is set,
                // or when the response carries both error_code and error_message.
                if (!string.IsNullOrEmpty(result.Error) || jsonNode["error_code"] != null
                    && jsonNode["error_message"] != null)
                {
                    // Uses the Graph error_message when the SDK reported no error string.
                    HandleCallbackInvite(username, string.IsNullOrEmpty(result.Error) ? (string)jsonNode["error_message"] : result.Error, false);
                    return;
                }
                // A cancelled dialog reaches neither branch, so nothing is reported.
                if (jsonNode["cancelled"] == null)
                {
                    HandleCallbackInvite(username, string.Empty, true);
                }
            }));
        }
    }

    private void HandleCallbackInvite(string username, string msg, bool isOK)
    {
        if (isOK)
        {
            FBUser fbuser_temp;
            ListInviteFriend += username;
            // The seat is cleared only if the same friend is still shown, because the timer may
            // have replaced them in the meantime.
            if (FBUserObjs.TryGetValue(position_fbuser, out fbuser_temp) && fbuser_temp.FullName.Equals(username))
            {
                RemoveFBPlayerToSeat();
                FillUserFBOnView();
            }
            // Reports the invite with both counts fixed at 1.
            RequestFRI3InviteFriend(1, 1);

            RequestFRI4SendInvitedUsers(username);
        }
        else
        {
            if (!string.IsNullOrEmpty(msg))
            {
                // Raising the event needs a subscriber; with none attached, it throws
                // NullReferenceException.
                CallbackInvite(msg);
            }
        }
    }

    private void RequestFRI3InviteFriend(int invitedFriends, int totalFriends)
    {
        Model.Listener.DataListener fri3_listener =
            new Model.Listener.DataListener(new Model.Listener.HandleResponse(FRI3HandleResponse));
        GameProtocol.FRI.FRI3_Request fri3_send = new GameProtocol.FRI.FRI3_Request
        {
            InviteType = 0,
            NumInvitedFriends = invitedFriends,
            TotalFriendsFacebook = totalFriends,
            SenderId = fri3_listener.GetHashCode()
        };
        Network.NetworkConnector.SendOperation(fri3_send, fri3_listener);
    }

    private void FRI3HandleResponse(string coderun, Dictionary<byte, object> data) {
        GameProtocol.FRI.FRI3_Response response =
            new GameProtocol.FRI.FRI3_Response(data);
        if (!string.IsNullOrEmpty(response.ErrorMsg))
        {
            // As in HandleCallbackInvite, this event needs a subscriber or it throws
            // NullReferenceException.
            CallbackInvite(response.ErrorMsg);
        }
        // When the server marks an update, the bonus is added to the locally held silver balance.
        if (response.Update)
        {
            ClientHelper.UserInfo.CASH_SILVER += response.BonusInviteFriendFB;
        }

    }

    private void RequestFRI4SendInvitedUsers(string userfb)
    {
        Model.Listener.DataListener fri4_listener =
            new Model.Listener.DataListener(new Model.Listener.HandleResponse(FRI4HandleResponse));
        GameProtocol.FRI.FRI4_Request fri4_send = new GameProtocol.FRI.FRI4_Request
        {
            ListFBUsers = userfb,
            TotalFriendsFacebook = FBUsers==null?0: FBUsers.Count,
            SenderId = fri4_listener.GetHashCode()
        };
        Network.NetworkConnector.SendOperation(fri4_send, fri4_listener);
    }

    private void FRI4HandleResponse(string coderun, Dictionary<byte, object> data)
    {
        //Nothing
    }

    public void RequestFRI5GetInvitedFBUser()
    {
        Model.Listener.DataListener fri5_listener =
            new Model.Listener.DataListener(new Model.Listener.HandleResponse(FRI5HandleResponse));
        GameProtocol.FRI.FRI5_Request fri5_send = new GameProtocol.FRI.FRI5_Request
        {
            SenderId = fri5_listener.GetHashCode()
        };
        Network.NetworkConnector.SendOperation(fri5_send, fri5_listener);
    }

    private void FRI5HandleResponse(string coderun, Dictionary<byte, object> data)
    {
        GameProtocol.FRI.FRI5_Response response 
            = new GameProtocol.FRI.FRI5_Response(data);
        if (response.ErrorCode == 0)
        {
            // Replaces the invited-name string with the server's list, so later Contains checks
            // run against it.
            ListInviteFriend = response.ListFBUsers;
        }
    }

    /// <summary>
    /// thao tác khít đứng dậy
    /// </summary>
    public void ActionPlayerStandup(string UserStandUp)
    {
        // If the local player stood up while a friend is shown, the friend is removed and no
        // replacement is loaded. Otherwise a friend is loaded only when none is shown, and a
        // friend already shown stays.
        if (UserStandUp.Equals(ClientHelper.UserInfo.UNAME) && position_fbuser != -1)
        {
            RemoveFBPlayerToSeat();
        }
        else if (position_fbuser == -1)
        {
            FillUserFBOnView();
        }
    }

    /// <summary>
    /// thao tác người ngồi vào bàn
    /// </summary>
    public void ActionPlayerSitdown(int player_position)
    {
        // A real player took the friend's seat, so the friend is removed and another empty seat is
        // tried.
        if (player_position == position_fbuser)
        {
            RemoveFBPlayerToSeat();
            FillUserFBOnView();
        }
    }

    /// <summary>
    /// fill user
    /// </summary>
    public void FillUserFBOnView()
    {
        // Only Facebook logins load friends; the coroutine runs through MonoBehaviourHelper
        // because this class does not derive from MonoBehaviour.
        if (ClientHelper.UserInfo.LOGIN_TYPE == ClientHelper.UserInfo.LoginType.FACEBOOK)
        {
            MonoBehaviourHelper.Instance.ExecuteIEnumerator(LoadFacebookFriendList());
        }
    }
    #endregion
}
