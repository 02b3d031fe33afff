using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Collections.Generic;

using Controller;
using Model.Interface;
using Model.Broadcast;
using Model.Invoker;
using Model.Helper;
using Network;


using Model.Listener;
using GameProtocol.FRI;

public class PanelFriendController : Controller.UIController
{
	public enum LobbyFriendState
	{
		ALL = 1, ONLINE
	}
	
	private LobbyFriendState curState;
	
	FRI0_Response.Friend[] Friends;
	FRI0_Response.Friend[] OnlineFriends;
	
	private bool isOpenning = false;
	
	public PanelFriendController() : base(){
	
	}
	
	public override void StartController (IView view)
	{
		base.StartController (view);
		
		RegisterEventHandler(Open);
		RegisterEventHandler(Close);
		
		RegisterEventHandler(StartLoadingData);
		RegisterEventHandler(ChangeToTab);
		RegisterEventHandler(ResetData);        
	}

	void EnterState(LobbyFriendState state)
	{
		switch (state) {
		case LobbyFriendState.ONLINE:
			View.OnUpdateUI("ShowSecondTab", null);

			if(Friends.Length == 0)
			{
				UpdateNoData();
			}
			else{
				LoadFriendsList(false);
			}

			break;

		case LobbyFriendState.ALL:
			View.OnUpdateUI("ShowFirstTab", null);

			if(Friends.Length == 0)
			{
				UpdateNoData();
			}
			else{
				LoadFriendsList(true);
			}

			break;
		}
	}
	
	void ExitState(LobbyFriendState state)
	{
		switch (state) {
		case LobbyFriendState.ONLINE:
			View.OnUpdateUI("HideSecondTab", null);
			break;
			
		case LobbyFriendState.ALL:
			View.OnUpdateUI("HideFirstTab", null);
			break;
		}
	}
	
	void ChangeState(LobbyFriendState nextState)
	{
		if (curState != nextState) {
			ExitState(curState);
			curState = nextState;
			EnterState(curState);
		}
	}

	void Open(Dictionary<string, object> ctrlparams)
	{
		isOpenning = true;
	}
	
	void Close(Dictionary<string, object> ctrlparams)
	{
		isOpenning = false;
	}
	
	void StartLoadingData(Dictionary<string, object> ctrlparams)
	{
		RequestFRI0GetFriendList();
	}
	
	void ChangeToTab(Dictionary<string, object> ctrlparams)
	{
		int index = (int) ctrlparams["index"];
		switch (index) {
		case 0:
			ChangeState(LobbyFriendState.ALL);
			break;
			
		case 1:
			ChangeState(LobbyFriendState.ONLINE);
			break;
		}
	}
	
	void ResetData(Dictionary<string, object> ctrlparams)
	{
		Debug.Log("Reset Data");
		Friends = null;
	}

	void GetFriendFail(string msg)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("msg", msg);
		
		View.OnUpdateUI("GetFriendFail", data);
	}

	void ShowUI()
	{
		View.OnUpdateUI("ShowUI", null);
	}
	
	void LoadFriendsList(bool isAll)
	{
		Debug.Log("LoadFriendList");
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("friends", Friends);
		data.Add("isAll", isAll);
		
		View.OnUpdateUI("LoadFriends", data);
	}
	
	void UpdateNoData()
	{
		View.OnUpdateUI("UpdateNoData", null);
	}
	
	private void RequestFRI0GetFriendList()
	{
		
		if(Friends != null)
		{
			FRI0Handle(Friends);
		}
		else
		{
			DataListener dataListener = new DataListener(FRI0HandleResponse);
			FRI0_Request request = new FRI0_Request
			{
				FilterString = String.Empty,
				PlayerState = -1,
				SenderId = dataListener.GetHashCode()
			};

			NetworkConnector.SendOperation(request, dataListener);
		}
	}

	private void FRI0HandleResponse(string coderun, System.Collections.Generic.Dictionary<byte,object> data)
	{
		if(!isOpenning) return;
		
		FRI0_Response response = new FRI0_Response(data);
		if(response.ErrorCode != 0f)
		{
			GetFriendFail(response.ErrorMsg);
			return;
		}
		
		Friends = response.Friends;
		
		FRI0Handle(Friends);
	}
	
	private void FRI0Handle(FRI0_Response.Friend[] Friends)
	{
		ShowUI();
		curState = LobbyFriendState.ALL;
		
		this.Friends = Friends;
		ChangeState(LobbyFriendState.ONLINE);
	}       
}
