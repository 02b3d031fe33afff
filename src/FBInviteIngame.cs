using UnityEngine;
using SimpleJSON;
using Model.Helper;
using Model.Listener;
using GameProtocol.FRI;
using Model.Interface;
using Model.Object;
using Network;
using System.Collections;
using System.Collections.Generic;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using System;
public class FBInviteIngame  {
	private const string TAG = "FBInviteIngame";
	public static FBInviteIngame Instance;	
	
	public enum GAME_TYPE{
		GAME_MAUBINH,
		GAME_POKER,
		GAME_DUMMY
	}
    public GAME_TYPE GAMETYPE = GAME_TYPE.GAME_POKER;
	private IView view;
	
    public enum FBAction{
		FBActionNone,
		FBFillUser,
		FBRemoveUser,
		FBPlayerSitdown,
		FBPlayerStandup
	}
    public delegate void CallbackInviteHandler(string msg);
    public delegate void CallbackGetEmtySlot();
	
	private Dictionary<int,FBUser>FBUserObjs = new Dictionary<int,FBUser>();
    public int position_fbuser = -1;
	private FBUser fbUser;
    private List<FBUser> FBUsers;
    private string ListInviteFriend = string.Empty;
    private string ListChangeInviteFriend = string.Empty;
    private int timeremove = 20; 
    private int timefill = 30;
    public IEnumerator Schedule;
    public IEnumerator ScheduleAfterInvite;
    public event CallbackInviteHandler CallbackInvite;
    public event CallbackGetEmtySlot CallbackGetSlot;
	public FBInviteIngame(IView view){
        this.view = view;
        Instance = this;
    }

	private IEnumerator LoadFacebookFriendList() {
      if (FB.IsLoggedIn) {
        FB.API("/me/invitable_friends?fields=id,first_name,last_name,picture.width(128).height(128)", Facebook.HttpMethod.GET, APIFBGetFriendListCallback);
		
      } else {
          FBLogin();
      }
      yield return null;
    }
    private void FBLogin(){
        FB.Login("email,public_profile,user_friends", LoginCallback);
    }

     /**
     * Login Callback
     * @param result login result from Facebook
    */
    private void LoginCallback(FBResult result)
    {

        if (result.Error != null)
        {
            Utilities.Logger.LogError(TAG, result.Error);
            return;
        }
        Utilities.Logger.Log(TAG, "Login success");
        FB.API("/me/invitable_friends?fields=id,first_name,last_name,picture.width(128).height(128)", Facebook.HttpMethod.GET, APIFBGetFriendListCallback);
    }

    public void InviteFBFriend(string msg, string[] toID ,System.Action<FBResult> callback)
    {
        if (msg == null)
        { msg = "Come play this great game!"; }
        FB.AppRequest(
           msg,
           toID,
          null,
           null,
           null,
           "",
           "",
            result =>
            {
                if (callback != null)
                {
                    callback(result);
                }
            }
        );
    }



    /**
     * Callback of Friend List
     * @param result Friend List result
    */
    private void APIFBGetFriendListCallback(FBResult result)
    {
        JSONNode jsonValues = JSONNode.Parse(result.Text);
        JSONArray arrData = jsonValues == null ? null : jsonValues["data"] as JSONArray;
        if (arrData == null)
        {
            return;
        }
        FBUsers = new List<FBUser>();
        for (int i = 0; i < arrData.Count; i++) {
            JSONNode dataPerItem = arrData[i];

            JSONNode picture = dataPerItem["picture"]["data"];
            FBUser fbuser = new FBUser((string)dataPerItem["id"], (string)dataPerItem["first_name"], (string)dataPerItem["last_name"], (string)picture["url"]);
            if (!ListChangeInviteFriend.Contains(fbuser.FullName))
            {
				FBUsers.Add(fbuser);
            }
        }

        if (FBUsers.Count > 0)
        {
            CallbackGetSlot();
        }
        else
        {
            if (ListChangeInviteFriend.Length > 0)
            {
                ListChangeInviteFriend = string.Empty;
                GetFriendList();
            }
        }
    }

    private void HandleCallbackInvite(string msg,bool isOK){
        if (isOK)
        {
            FBUser fbuser = FBUserObjs[position_fbuser];
            ListChangeInviteFriend += fbuser.FullName;
            RequestFRI3InviteFriend(1, 1);
            RequestFRI4SendInvitedUsers(fbuser.FullName);
        }
        else{
            if (!string.IsNullOrEmpty(msg))
            {
                CallbackInvite(msg);
            }
        }
        RemoveFBPlayerToSeat(false);
        ScheduleAfterInvite = ScheduleFillUserAfterInvite(timefill);
        MonoBehaviourHelper.Instance.ExecuteIEnumerator(ScheduleAfterInvite);
    }


    private void RequestFRI3InviteFriend(int invitedFriends,int totalFriends)
    {
        DataListener dataListener = new DataListener(FRI3HandleResponse);
        FRI3_Request request = new FRI3_Request()
        {
            InviteType = 0,
            NumInvitedFriends = invitedFriends,
            TotalFriendsFacebook = totalFriends,
            SenderId = dataListener.GetHashCode()
        };
        NetworkConnector.SendOperation(request, dataListener);
    }
    private void FRI3HandleResponse(string coderun, Dictionary<byte, object> data)
    {
        FRI3_Response response = new FRI3_Response(data);
        if (!string.IsNullOrEmpty(response.ErrorMsg))
        {
            CallbackInvite(response.ErrorMsg);
        }
        if (response.Update)
        {
            ClientHelper.UserInfo.CASH_SILVER += response.BonusInviteFriendFB;
        }
    }

    private void RequestFRI4SendInvitedUsers(string userfb)
    {
        DataListener dataListener = new DataListener(FRI4HandleResponse);
        FRI4_Request request = new FRI4_Request()
        {
            ListFBUsers = userfb,
            TotalFriendsFacebook = FBUsers == null ? 0 : FBUsers.Count,
            SenderId = dataListener.GetHashCode()
        };
        NetworkConnector.SendOperation(request, dataListener);
    }

    private void FRI4HandleResponse(string coderun, Dictionary<byte, object> data)
    {
    }

    public void RequestFRI5GetInvitedFBUser()
    {
        DataListener dataListener = new DataListener(FRI5HandleResponse);
        FRI5_Request request = new FRI5_Request()
        {
            SenderId = dataListener.GetHashCode()
        };
        NetworkConnector.SendOperation(request, dataListener);
    }

    private void FRI5HandleResponse(string coderun, Dictionary<byte, object> data)
    {
        FRI5_Response response = new FRI5_Response(data);
        if (response.ErrorCode == 0)
        {
            ListInviteFriend = response.ListFBUsers;
        }

        NGUIDebug.Clear();
    }
	public void ChangeSeatFBUser(int new_position){
		RemoveFBPlayerToSeat(true);
		FillUserFBOnView(new_position);
	}
    public void GetFriendList()
    {
        if (ClientHelper.UserInfo.LOGIN_TYPE == ClientHelper.UserInfo.LoginType.FACEBOOK)
        {
            MonoBehaviourHelper.Instance.ExecuteIEnumerator(LoadFacebookFriendList());
        }
    }
    public void FillUserFBOnView(int pos)
    {
        if (pos == -1)
            return;
        if (ScheduleAfterInvite != null)
            return;
        if (FBUsers != null && FBUsers.Count > 0)
	    {
            AddFBPlayerToSeat(pos);
	    }
        else //chua load dc friend thi cho no load
	    {
            GetFriendList();
	    }
    }
    public void AddFBPlayerToSeat(int pos)
    {
        System.Random r = new System.Random(Guid.NewGuid().GetHashCode());
        fbUser = FBUsers[r.Next(0, FBUsers.Count)];
        position_fbuser = pos;

        Dictionary<string, object> d = new Dictionary<string, object>();
        if (GAMETYPE == GAME_TYPE.GAME_MAUBINH) { }
        else
        {
            d.Add("pos", pos);
            d.Add("fbuser", fbUser);
            this.view.OnUpdateUI("AddFBUserToEmptySeat", d);
        }
        FBUserObjs.Add(pos,fbUser);
        Schedule = ScheduleChangeInvite(timeremove);
        MonoBehaviourHelper.Instance.ExecuteIEnumerator(Schedule);
    }
    
    IEnumerator ScheduleChangeInvite(int time)
    {
        yield return new WaitForSeconds(time);
        if (position_fbuser != -1)
        {
            FBUser user_temp = FBUserObjs[position_fbuser];
            ListChangeInviteFriend += user_temp.FullName;
            RemoveFBPlayerToSeat(true);
            ScheduleAfterInvite = ScheduleFillUserAfterInvite(timefill);
            MonoBehaviourHelper.Instance.ExecuteIEnumerator(ScheduleAfterInvite);
        }
    }

    IEnumerator ScheduleFillUserAfterInvite(int time)
    {
        yield return new WaitForSeconds(time);
        ScheduleAfterInvite = null;
        CallbackGetSlot();
    }
    public void RemoveFBPlayerToSeat(bool isSchedule)
    {
        if(position_fbuser!= -1){
            Dictionary<string, object> d = new Dictionary<string, object>();
            if (GAMETYPE == GAME_TYPE.GAME_MAUBINH) { }
            else
            { d.Add("pos", position_fbuser); }
            this.view.OnUpdateUI("RemoveFBUserToEmptySeat", d);
            
            FBUserObjs.Remove(position_fbuser);

            position_fbuser = -1;
            if (fbUser != null)
            {
                FBUsers.Remove(fbUser);
                fbUser = null;
            }
			
            if (isSchedule)
            {
                MonoBehaviourHelper.Instance.KillCoroutine(Schedule);
            }
            
        }
    }

	public void EventInviteFBUserClicked(Dictionary<string,object>ctrlparam){
        if (FBUserObjs.ContainsKey(position_fbuser))
        {
            MonoBehaviourHelper.Instance.KillCoroutine(Schedule);
            FBUser selectUser = FBUserObjs[position_fbuser];
            string[] s = { selectUser.UserId };
            InviteFBFriend(null, s, (FBResult result) =>
            {
                JSONNode jsonObj = JSON.Parse(result.Text);
                if (!string.IsNullOrEmpty(result.Error) || (jsonObj["error_code"] != null && jsonObj["error_message"] != null))
                {
                    HandleCallbackInvite(string.IsNullOrEmpty(result.Error) ? (string)jsonObj["error_message"] : result.Error, false);
                    return;
                }
                if (jsonObj["cancelled"] == null)
                { HandleCallbackInvite(string.Empty, true); }
                else
                { HandleCallbackInvite(string.Empty, false); }
            }
            );
        }
        
	}
}
