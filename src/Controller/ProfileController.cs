/*
 * Turns profile-view events into server requests, and turns the responses and server pushes into
 * named view updates. StartController registers each Send handler and subscribes this controller
 * to FRI and ACC pushes. Each request gets a new DataListener, whose hash code is sent as SenderId
 * and whose callback builds a string-keyed dictionary for View.OnUpdateUI. ACC0 responses store
 * the player's gold and silver, and a successful ACC4 response adds the amounts recorded by
 * SendACC4 to them. The achievements response is cached in _Response, and OnDestroy drops the push
 * subscriptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameProtocol.ACC;
using GameProtocol.CMN;
using GameProtocol.FRI;
using GameProtocol.PRX;
using Model.Helper;
using Model.Listener;
using Model.Object;
using UnityEngine;

namespace Controller
{
	public class ProfileController : UIController
	{
		public static readonly string TAG = "ProfileController";

		string _Username;
		/// <summary>
		/// Name from the latest SendFRI1 call; a later call overwrites it, and FRI2HandleResponse
		/// reads it when ErrorCode is 0.
		/// </summary>
		string _userNameSend;
		string _fullName;
		/// <summary>
		/// Balances last set by ACC0HandleResponse; ACC4HandleResponse raises them by the amounts
		/// from SendACC4 when a transfer succeeds.
		/// </summary>
		long goldCashUser;
		long silverCashUser;

		/// <summary>
		/// Amounts passed to the most recent SendACC4, held until ACC4HandleResponse adds them to
		/// the stored balances.
		/// </summary>
		long goldCashUserBegin;
		long SilverCashUserBegin;

		/// <summary>
		/// Last achievements response; SendProfile reuses it instead of sending another request,
		/// whatever user name it is given.
		/// </summary>
		PRX_ACHIEVEMENTS_Response _Response;

		public override void StartController(Model.Interface.IView view)
		{
			base.StartController(view);

			RegisterEventHandler(ShowProfile);
			RegisterEventHandler(SendCMN0);
			RegisterEventHandler(SendACC3);
			
			RegisterEventHandler(SendACC0);
			RegisterEventHandler(SendFRI1);
			RegisterEventHandler(SendFRI2);
			RegisterEventHandler(SendACC4);
			RegisterEventHandler(SendFRI11);
			// FRI and ACC pushes reach HandlePush through these subscriptions; OnDestroy removes
			// them again.
			RegisterPushController("FRI", this);
			RegisterPushController("ACC", this);
		}

		/// <summary>
		/// Only logs the type; Ready returns at once and no other type leads to any action.
		/// </summary>
		public override void HandleNetworkMessage(Model.Broadcast.MessageType Type, object Msg)
		{
			Utilities.Logger.Log(TAG, "HandleNetworkMessage: type = " + Type);
			switch (Type)
			{
				
				case Model.Broadcast.MessageType.Ready:
					return;
			}
		}

		/// <summary>
		/// Base handling runs first, and only the exact, case-sensitive codes FRI1 and ACC4 are
		/// dispatched; other codes stop here, and a null coderun would throw.
		/// </summary>
		public override void HandlePush(string coderun, Dictionary<byte, object> Data)
		{
			base.HandlePush(coderun, Data);
			if (coderun.Equals("FRI1"))
			{
				FRI1_PushHandlePush(coderun, Data);
			}
			else if (coderun.Equals("ACC4"))
			{
				ACC4_PushHandlePush(coderun, Data);
			}
		}

		#region FRI1 push
		/// <summary>
		/// Records the pushed user name and full name in fields and forwards both to the view as
		/// PushFRI1.
		/// </summary>
		private void FRI1_PushHandlePush(string coderun, Dictionary<byte, object> data)
		{
			FRI1_Push _response = new FRI1_Push(data);

			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("username", _response.Uname);
			param.Add("fullName", _response.Fullname);
			_fullName = _response.Fullname;
			_Username = _response.Uname;
			View.OnUpdateUI("PushFRI1", param);
		}
		#endregion

		#region ACC4 push
		/// <summary>
		/// Passes the sender and the amounts straight to the view as PushACC4; the stored balances
		/// are not changed here.
		/// </summary>
		private void ACC4_PushHandlePush(string coderun, Dictionary<byte, object> data)
		{

			ACC4_Push _response = new ACC4_Push(data);

			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("username", _response.PlayerSend);
			param.Add("GoldCashSend", _response.GoldCashSend);
			param.Add("GoldCash", _response.GoldCash);
			param.Add("SilverCashSend", _response.SilverCashSend);
			param.Add("SilverCash", _response.SilverCash);

			View.OnUpdateUI("PushACC4", param);
		}
		#endregion

		#region SHOW PROFILE
		/// <summary>
		/// Expects a string under UserName: a missing key throws KeyNotFoundException and a
		/// non-string value throws InvalidCastException. It sends the ACC0 request and then the
		/// achievements request, and each response updates the view on its own.
		/// </summary>
		private void ShowProfile(Dictionary<string, object> param)
		{
			string userNameReceiver = (string)param["UserName"];

			SendACC0(param);

			CallProfile(userNameReceiver);
		}

		#region PRXPACHIEVEMENTS

		/// <summary>
		/// Always sends a new request, unlike SendProfile, which first tries the cached _Response.
		/// </summary>
		private void CallProfile(string userName)
		{
			DataListener listener = new DataListener(PRXPACHIEVEMENTSHandleResponse);
			PRX_ACHIEVEMENTS_Request request = new PRX_ACHIEVEMENTS_Request
			{
				Path = LinkFixHelper.linkPRX107,
				Username = userName,
				SenderId = listener.GetHashCode()
			};
			Network.NetworkConnector.SendOperation(request, listener);
		}

		/// <summary>
		/// With a cached response, sends the same eight fields as PRXPACHIEVEMENTSHandleResponse
		/// without network traffic; otherwise it requests them, and the handler fills the cache and
		/// updates the view.
		/// </summary>
		private void SendProfile(string userName)
		{
			if(_Response != null)
			{
				Dictionary<string, object> param1 = new Dictionary<string, object>();
				param1.Add("Level", _Response.Level);
				param1.Add("Exp", _Response.Exp);
				param1.Add("MExp", _Response.MExp);
				param1.Add("TotalHand", _Response.TotalHand);
				param1.Add("WHand", _Response.WHand);
				param1.Add("MWCash", _Response.MWCash);
				param1.Add("MLCash", _Response.MLCash);
				param1.Add("DHand", _Response.DHand);

				View.OnUpdateUI("ShowProfile", param1);
			}
			else
			{
				DataListener listener = new DataListener(PRXPACHIEVEMENTSHandleResponse);
				PRX_ACHIEVEMENTS_Request request = new PRX_ACHIEVEMENTS_Request
				{
					Path = LinkFixHelper.linkPRX107,
					Username = userName,
					SenderId = listener.GetHashCode()
				};
				Network.NetworkConnector.SendOperation(request, listener);
			}
			
		}

		/// <summary>
		/// Stores the parsed response in _Response before the view update, so that later
		/// SendProfile calls can reuse it.
		/// </summary>
		private void PRXPACHIEVEMENTSHandleResponse(string coderun, Dictionary<byte, object> data)
		{
			Utilities.Logger.Log(TAG, "Response PRX_ACHIEVEMENTS");
			PRX_ACHIEVEMENTS_Response _PRX_ACHIEVEMENTS_Response = new PRX_ACHIEVEMENTS_Response(data);

			Dictionary<string, object> param = new Dictionary<string, object>();
			_Response = _PRX_ACHIEVEMENTS_Response;
			param.Add("Level", _PRX_ACHIEVEMENTS_Response.Level);
			param.Add("Exp", _PRX_ACHIEVEMENTS_Response.Exp);
			param.Add("MExp", _PRX_ACHIEVEMENTS_Response.MExp);
			param.Add("TotalHand", _PRX_ACHIEVEMENTS_Response.TotalHand);
			param.Add("WHand", _PRX_ACHIEVEMENTS_Response.WHand);
			param.Add("MWCash", _PRX_ACHIEVEMENTS_Response.MWCash);
			param.Add("MLCash", _PRX_ACHIEVEMENTS_Response.MLCash);
			param.Add("DHand", _PRX_ACHIEVEMENTS_Response.DHand);

			View.OnUpdateUI("ShowProfile", param);
		}
		#endregion PRXPACHIEVEMENTS
		#region ACC0
		/// <summary>
		/// Reads UserName the same way ShowProfile does, so the same missing-key and cast rules
		/// apply.
		/// </summary>
		private void SendACC0(Dictionary<string, object> param)
		{
			string userNameReceiver = (string)param["UserName"];

			DataListener listener = new DataListener(ACC0HandleResponse);
			ACC0_Request request = new ACC0_Request
			{
				UserName = userNameReceiver,
				SenderId = listener.GetHashCode()
			};
			Network.NetworkConnector.SendOperation(request, listener);
		}

		/// <summary>
		/// The stored balances become the base that ACC4HandleResponse adds sent amounts to.
		/// </summary>
		private void ACC0HandleResponse(string coderun, Dictionary<byte, object> data)
		{
			Utilities.Logger.Log(TAG, "Response ACC0");
			ACC0_Response _ACC0_Response = new ACC0_Response(data);

			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("CashSilver", _ACC0_Response.SilverCash);
			param.Add("CashGold", _ACC0_Response.GoldCash);
			goldCashUser = _ACC0_Response.GoldCash;
			silverCashUser = _ACC0_Response.SilverCash;
			
			View.OnUpdateUI("ShowACC0", param);
		}
		#endregion

		#region ACC3
		/// <summary>
		/// Needs a string under url; the view hears back only through ACC3HandleResponse.
		/// </summary>
		private void SendACC3(Dictionary<string, object> param)
		{
			DataListener listener = new DataListener(ACC3HandleResponse);
			ACC3_Request request = new ACC3_Request()
			{
				AvatarUrl = (string)param["url"],
				SenderId = listener.GetHashCode()
			};
			Network.NetworkConnector.SendOperation(request, listener);
		}

		private void ACC3HandleResponse(string coderun, Dictionary<byte, object> data)
		{
			Utilities.Logger.Log(TAG, "Response ACC3");
			ACC3_Response _ACC3_Response = new ACC3_Response(data);

			Dictionary<string, object> param = new Dictionary<string, object>();
			// The key is avataUrl, the same key CMN0HandleResponse sends to the view.
			param.Add("avataUrl", _ACC3_Response.AvatarUrl);

			View.OnUpdateUI("UpdateAvatar", param);
		}
		#endregion

		#region CMN0
		/// <summary>
		/// The request carries only SenderId, and param is never read.
		/// </summary>
		private void SendCMN0(Dictionary<string, object> param)
		{
			Debug.LogError("SendCMN0 ");
			DataListener listener = new DataListener(CMN0HandleResponse);
			Debug.LogError("SendCMN0 1111111111");
			CMN0_Request request = new CMN0_Request
			{
				SenderId = listener.GetHashCode()
			};
			Debug.LogError("SendCMN0 222222222222");
			Network.NetworkConnector.SendOperation(request, listener);
			Debug.LogError("SendCMN0 33333333333333");
		}

		private void CMN0HandleResponse(string coderun, Dictionary<byte, object> data)
		{
			Utilities.Logger.Log(TAG, "Response CMN0");
			Debug.LogError("CMN0HandleResponse ---------------------- ");

			CMN0_Response _CMN0_Response = new CMN0_Response(data);

			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("avataUrl", _CMN0_Response.AvatarUrl);

			View.OnUpdateUI("ShowCMN0", param);
		}
		#endregion

		#region FRI1
		/// <summary>
		/// Stores the name in _userNameSend before sending; a later SendFRI1 overwrites it.
		/// </summary>
		private void SendFRI1(Dictionary<string, object> param)
		{
			_userNameSend = (string)param["username"];
			DataListener listener = new DataListener(FRI1HandleResponse);
			FRI1_Request request = new FRI1_Request
			{
				Uname = (string)param["username"],
				SenderId = listener.GetHashCode()
			};
			Network.NetworkConnector.SendOperation(request, listener);
		}

		/// <summary>
		/// Forwards only ErrorMsg to the view, as ReceiveFRI1.
		/// </summary>
		private void FRI1HandleResponse(string coderun, Dictionary<byte, object> data)
		{
			FRI1_Response _FRI1_Response = new FRI1_Response(data);

			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("errormsg", _FRI1_Response.ErrorMsg);

			View.OnUpdateUI("ReceiveFRI1", param);
		}
		#endregion

		#region FRI2 
		/// <summary>
		/// Needs a string under username and a boxed bool under accept; any other type fails the
		/// unboxing cast with InvalidCastException.
		/// </summary>
		private void SendFRI2(Dictionary<string, object> param)
		{
			DataListener listener = new DataListener(FRI2HandleResponse);
			FRI2_Request request = new FRI2_Request
			{
				Uname = (string)param["username"],
				Accept = (bool)param["accept"],
				SenderId = listener.GetHashCode()
			};
			Network.NetworkConnector.SendOperation(request, listener);
		}

		private void FRI2HandleResponse(string coderun, Dictionary<byte, object> data)
		{
			FRI2_Response _FRI2_Response = new FRI2_Response(data);

			Dictionary<string, object> param = new Dictionary<string, object>();
			if (_FRI2_Response.ErrorCode == 0)
			{
				param.Add("errormsg", _FRI2_Response.ErrorMsg);
				param.Add("username", _userNameSend);
			}

		}
		#endregion 
		#region FRI11
		private void SendFRI11(Dictionary<string, object> param)
		{
			DataListener listener = new DataListener(FRI11HandleResponse);
			FRI11_Request request = new FRI11_Request
			{
				Username =(string)param["username"],
				SenderId = listener.GetHashCode()
			};
			Network.NetworkConnector.SendOperation(request, listener);
		}

		/// <summary>
		/// Only ErrorCode 0 shows the add-friend button; other codes leave the view unchanged.
		/// </summary>
		private void FRI11HandleResponse(string coderun, Dictionary<byte, object> data)
		{
			FRI11_Response _FRI11_Response = new FRI11_Response(data);
			if(_FRI11_Response.ErrorCode == 0)
			{
				ShowVisibleAddFriendButton(true);
			}
		}

		private void ShowVisibleAddFriendButton(bool is_show_add_fr)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("is_show_add_fr", is_show_add_fr);
			View.OnUpdateUI("ShowVisibleAddFriendButton", param);
		}
		#endregion
		#region ACC4
		/// <summary>
		/// Both amounts must be boxed longs, because a boxed int fails the (long) unbox with
		/// InvalidCastException. They are saved before sending so that ACC4HandleResponse can add
		/// them.
		/// </summary>
		private void SendACC4(Dictionary<string, object> param)
		{
			SilverCashUserBegin = (long)param["cash_silver_send"];
			goldCashUserBegin = (long)param["cash_gold_send"];
			DataListener listener = new DataListener(ACC4HandleResponse);
			ACC4_Request request = new ACC4_Request
			{
				PlayerTo = (string)param["player_to"],
				GoldCash = (long)param["cash_gold_send"],
				SilverCash = (long)param["cash_silver_send"],
				SenderId = listener.GetHashCode()
			};
			Network.NetworkConnector.SendOperation(request, listener);
		}

		/// <summary>
		/// On ErrorCode 0 it reports and stores the stored balance plus the sent amount:
		/// goldCashUser 500 and goldCashUserBegin 200 give goldcashuser 700, which becomes the new
		/// stored value. On any other code the stored balances are reported unchanged. The server's
		/// GoldCash and SilverCash always go out as cashGold and cashSilver.
		/// </summary>
		private void ACC4HandleResponse(string coderun, Dictionary<byte, object> data)
		{
			ACC4_Response _ACC4_Response = new ACC4_Response(data);

			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("errorcode", _ACC4_Response.ErrorCode);
			param.Add("cashGold",_ACC4_Response.GoldCash);
			param.Add("cashSilver",_ACC4_Response.SilverCash);
			if(_ACC4_Response.ErrorCode == 0)
			{
				param.Add("goldcashuser", goldCashUser + goldCashUserBegin);
				param.Add("silvercashuser", silverCashUser + SilverCashUserBegin);
				goldCashUser = goldCashUser + goldCashUserBegin;
				silverCashUser = silverCashUser + SilverCashUserBegin;
			} else
			{
				param.Add("goldcashuser", goldCashUser);
				param.Add("silvercashuser", silverCashUser);
			}
			param.Add("msg", _ACC4_Response.ErrorMsg);
			View.OnUpdateUI("ReceiveACC4", param);
			// Only on success, and only after the view update, the server's balances are written
			// to ClientHelper.UserInfo by a coroutine run through MonoBehaviourHelper.
			if (_ACC4_Response.ErrorCode == 0)
			{
				MonoBehaviourHelper.Instance.ExecuteIEnumerator(UpdateMoneyUser(_ACC4_Response.GoldCash, _ACC4_Response.SilverCash));
			}
		}
		#endregion

		private IEnumerator IEShowACC4(Dictionary<string, object> param)
		{
			yield return null;
		}

		/// <summary>
		/// Checks isdestroyed when the coroutine first runs, before its single yield, and skips the
		/// write if it is set.
		/// </summary>
		private IEnumerator UpdateMoneyUser(long cashGold, long cashSilver)
		{
			if (!isdestroyed)
			{
				ClientHelper.UserInfo.CASH_GOLD = cashGold;
				ClientHelper.UserInfo.CASH_SILVER = cashSilver;
			}
			yield return null;
		}
		#endregion

		#region EVENT HANDLE
		/// <summary>
		/// Unregisters this controller for the FRI and ACC request codes; base.OnDestroy is not
		/// called.
		/// </summary>
		public override void OnDestroy(Dictionary<string, object> param)
		{
			RemovePushController(GameConfig.RequestCode.FRI, this);
			RemovePushController(GameConfig.RequestCode.ACC, this);
		}
		#endregion
	}
}
