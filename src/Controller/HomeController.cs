using UnityEngine;
using System.Collections;

using Network;
using Model;
using Model.Broadcast;
using Model.Interface;
using Model.Listener;
using System.Collections.Generic;
using Model.Invoker;
using Model.Helper;
using SimpleJSON;
using GameProtocol.LGI;
using Facebook;
using GameProtocol.UDT;
using GameProtocol.FRI;
using GameProtocol.PAY;
using System;

namespace Controller
{
    public class HomeController : SceneController
    { 
        FacebookHelper FB;
        string CacheUname, CachePass;
        ClientHelper.UserInfo.LoginType loginType;
        bool is_retry = false;


        public HomeController(): base()
        {
        }

        public override void StartController(IView view)
        {
			base.StartController(view);

			BroadcastReceiver.Instance.AddMessenger(MessageCode.APP, this);
			
			if(!NetworkConnector.IsNetworkConnected())
			{
				NetworkConnector.StartNetwork();
			}

			PushInvoker.Instance.RegisterController(GameConfig.RequestCode.LGI, this);

			FB = FacebookHelper.Instance;
			
			RegisterEventHandler(LoginFB);
			RegisterEventHandler(TrialPlay);			
			RegisterEventHandler(RequestLGI0Login);
			RegisterEventHandler(RequestLGI2Register);
			RegisterEventHandler(FakeRequest);
		}


		private void FakeRequest(Dictionary<string, object> param)
		{
			DataListener dataListener = new DataListener(FakeResponse);
			PAY0_Request request = new PAY0_Request
			{
				SenderId = dataListener.GetHashCode()
			};
			
			NetworkConnector.SendOperation(request, dataListener);
		}
		
		private void FakeResponse(string coderun, System.Collections.Generic.Dictionary<byte, object> data)
		{

		}

		public void FakeLogin()
		{
			View.OnUpdateUI ("LoginSuccess", null);
		}
	
		public override void HandlePush(string coderun, Dictionary<byte, object> Data)
		{
			if (coderun == "LGI-1")
			{
				Dictionary<String, System.Object> data = new Dictionary<String, System.Object>();

				LGI_1_Push push = new LGI_1_Push(Data);
				SetLGIMinus1DataInfo(push.Message);
			}
		}

		public override void HandleNetworkMessage(MessageType Type, object Msg)
		{
			base.HandleNetworkMessage(Type, Msg);
			Debug.Log("HomeController: HandleNetworkMessage: type = " + Type);
			if(Type == Model.Broadcast.MessageType.Ready)
			{
				RequestUDT0SendClientInfo();
				return;
			}
		}


		public override void HandleAppMessage(MessageType Type, object Msg)
		{
			if (Type == MessageType.ChangeLanguage) 
			{
				int status = (int)Msg;
				if (status == 1) 
				{
					OnChangeLanguage();
				}
			}
		}

		void OnChangeLanguage()
		{
			View.OnUpdateUI ("OnChangeLanguage", null);
		}

		public override void OnDestroy (System.Collections.Generic.Dictionary<string, object> param)
		{
			base.OnDestroy(param);

			RemoveMessenger();
			RemovePushController(GameConfig.RequestCode.LGI, this);

			BroadcastReceiver.Instance.RemoveMessenger (MessageCode.APP, this);
		}

		public void LoginFB(Dictionary<string, object> param)
		{
			FB.LoginFB(OnFacebookLogin);
		}
		
		public void TrialPlay(Dictionary<string, object> param)
		{
			string suggestion = (string) param["suggestion"];
			string token = (string) param["token"];
			RequestLGI5TrialPlay(suggestion, token);
		}
		
		private void LoginRegisterFail(string msg)
		{
			Dictionary<string,object> data = new Dictionary<string, object>();
			data.Add("msg", msg);
			
			View.OnUpdateUI("OnLoginRegisterFail", data);
		}

		private void LoginSuccess()
		{
			View.OnUpdateUI("OnLoginSuccessful", null);
		}

		private void RegisterSuccess(string msg)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("msg", msg);
			data.Add("uname", CacheUname);
			data.Add("pass", CachePass);
			View.OnUpdateUI("OnRegisterSuccessful", data);
		}
		
		private void SetLoginFB(bool loginFB)
		{
			MonoBehaviourHelper.Instance.ExecuteIEnumerator(SetLogInFBIE(loginFB));
		}
		
		private void ResetCaptcha()
		{
			View.OnUpdateUI ("ResetCaptcha", null);
		}
		
		private void SetLGIMinus1DataInfo(string msg)
		{
			MonoBehaviourHelper.Instance.ExecuteIEnumerator(SetLGIMinus1DataInfoIE(msg));
		}

		private void HideReconnecting()
		{
			View.OnUpdateUI("HideReconnecting", null);
		}

		IEnumerator SetLogInFBIE(bool b)
		{
			ClientHelper.UserInfo.LOG_IN_FB = b;
			yield return null;
		}
		
		IEnumerator SetLGIMinus1DataInfoIE(string msg)
		{
			ClientHelper.UserInfo.ClearUserInfo();
			FB.LogoutFB();
			DataDispatchHelper.SetData(DataDispatchHelper.KEY_LGI_MINUS_1, true);
			DataDispatchHelper.SetData(DataDispatchHelper.KEY_LGI_MINUS_1_MSG, msg);
			yield return null;
		}
		
		// REQUEST & RESPOND SEC
		public void RequestLGI0Login(Dictionary<string, object> param)
		{
			DataListener dataListener = new DataListener(LGI0HandleResponse);
			LGI0_Request request = new LGI0_Request
			{
				Username = (string) param["uname"],
				Password = (string) param["pass"],
				SenderId = dataListener.GetHashCode()
			};
			
			CacheUname = (string) param["uname"];
			CachePass = (string) param["pass"];
			
			NetworkConnector.SendOperation(request, dataListener);
		}
		
		private void RequestLGI0LoginFB(Dictionary<string, object> param)
		{
			DataListener dataListener 	= new DataListener(LGI0FBHandleResponse);
			LGI0_Request request 		= new LGI0_Request
			{
				Username = (string) param["uname"],
				Password = (string) param["pass"],
				SenderId = dataListener.GetHashCode()
			};
			
			CacheUname = (string) param["uname"];
			CachePass = (string) param["pass"];
			
			NetworkConnector.SendOperation(request, dataListener);
		}
		
		public void RequestLGI2Register(Dictionary<string, object> param)
		{
			DataListener dataListener = new DataListener(LGI2HandleResponse);
			LGI2_Request request = new LGI2_Request
			{				
				Username = (string) param["uname"],
				Password = (string) param["pass"],
				Channel = ClientHelper.SoftWare.CHANNEL,
                Captcha = (String) param["captcha"],
				SenderId = dataListener.GetHashCode()
			};

			CacheUname = (string) param["uname"];
			CachePass = (string) param["pass"];
			
			NetworkConnector.SendOperation(request, dataListener);
		}
		
		private void RequestLGI5TrialPlay(string suggestion, string token)
		{
			DataListener dataListener = new DataListener(LGI5HandleResponse);


			LGI5_Request request = new LGI5_Request
			{
				Channel = ClientHelper.SoftWare.CHANNEL,
				Suggestion = suggestion,
				Token = token,
				SenderId = dataListener.GetHashCode()
			};
			
			NetworkConnector.SendOperation(request, dataListener);
		}

		private void RequestLGI6(Profile profile)
		{
			DataListener dataListener = new DataListener(LGI6HandleResponse);
			LGI6_Request request = new LGI6_Request
			{
				Channel = ClientHelper.SoftWare.CHANNEL,
				Network = "facebook",
				Profile = profile,
				SenderId = dataListener.GetHashCode()
			};
			
			NetworkConnector.SendOperation(request, dataListener);
		}

		private void RequestUDT0SendClientInfo()
		{
			DataListener dataListener = new DataListener(UDT0HandleResponse);
			UDT0_Request request = new UDT0_Request
			{
				Version = ClientHelper.SoftWare.VERSION,
				Channel = ClientHelper.SoftWare.CHANNEL,
				Language = LangHelper.LANG,
				CellId = ClientHelper.HardWare.CELLID,
				DeviceName = ClientHelper.HardWare.DEVICE,
				Imei = ClientHelper.HardWare.IMEI,
				Lac = ClientHelper.HardWare.LAC,
				MacAddr = ClientHelper.HardWare.MACADDRESS,
				Mcc = ClientHelper.HardWare.MCC,
				Mnc = ClientHelper.HardWare.MNC,
				Platform = ClientHelper.HardWare.PLATFORM,
				Utm_Medium = ClientHelper.SoftWare.UTM_MEDIUM,
				Utm_Campaign = string.Empty,
				Utm_Content = string.Empty,
				Utm_Term = string.Empty,
				SenderId = dataListener.GetHashCode()
			};

			NetworkConnector.SendOperation(request, dataListener);
		}

		private void RequestFRI7SendAllInvitableFriends(string facebookUsername, string[] invitableFriendNames)
		{
			DataListener dataListener = new DataListener(FRI7HandleResponse);
			FRI7_Request request = new FRI7_Request
			{
				FBFullname = facebookUsername,
				ListFBUsers = invitableFriendNames,
				SenderId = dataListener.GetHashCode()
			};
			
			NetworkConnector.SendOperation(request, dataListener);
		}

		// RESPONSE SEC
		private void LGI0HandleResponse(string coderun, System.Collections.Generic.Dictionary<byte, object> data)
		{
			LGI0_Response response = new LGI0_Response(data);
			if (response.ErrorCode != 0)
			{
				LoginRegisterFail(response.ErrorMsg);
				return;
			}
			
			Debug.LogError("CacheUname : " + CacheUname + " , DisPlayName : " + response.DisplayName);
			CacheUserInfo(CacheUname, response.DisplayName, CachePass, response.SessionId, loginType, response.CashGold, response.CashSilver);
			this.SetLoginFB(false);
			LoginSuccess();
            MonoBehaviourHelper.Instance.ExecuteIEnumerator(CacheFromLogin());
			
		}

        IEnumerator CacheFromLogin()
        {
            ClientHelper.UserInfo.FROMLOGIN = true;
            yield return null;
        }
		
		private void LGI0FBHandleResponse(string coderun, System.Collections.Generic.Dictionary<byte, object> data)
		{
			LGI0_Response response = new LGI0_Response(data);
			if (response.ErrorCode != 0)
			{
				LoginRegisterFail(response.ErrorMsg);
				return;
			}
			
			Debug.LogError("CacheUname : " + CacheUname + " , DisPlayName : " + response.DisplayName + " , loginType :  " + loginType);

			CacheUserInfo(CacheUname, response.DisplayName, CachePass, response.SessionId, loginType, response.CashGold, response.CashSilver);
			this.SetLoginFB(true);
			LoginSuccess();
            MonoBehaviourHelper.Instance.ExecuteIEnumerator(CacheFromLogin());
		}
		
		private void LGI2HandleResponse(string coderun, System.Collections.Generic.Dictionary<byte,object> data)
		{
			LGI2_Response response = new LGI2_Response(data);
			
			if (response.ErrorCode != 0f)
			{
				LoginRegisterFail(response.ErrorMsg);
				
				ResetCaptcha();
				
				return;
			}
			
			Dictionary<String, object> loginParams = new Dictionary<String, object>();
			if (string.IsNullOrEmpty(response.ErrorMsg))
			{
				loginParams.Add("uname", CacheUname);			
				loginParams.Add("pass", CachePass);
				loginType = ClientHelper.UserInfo.LoginType.CITY_OF_DREAMS;
				RequestLGI0Login(loginParams);
			}
			else
			{
				RegisterSuccess(response.ErrorMsg);
			}
		}
		
		private void LGI5HandleResponse(string coderun, System.Collections.Generic.Dictionary<byte,object> data)
		{
				LGI5_Response response = new LGI5_Response(data);
				
				if (response.ErrorCode != 0)
				{
					LoginRegisterFail(response.ErrorMsg);
					return;
				}
				
				Dictionary<String, object> loginParams = new Dictionary<String, object>();
				loginParams.Add("uname", response.Username);			
				loginParams.Add("pass", response.Password);
				loginType = ClientHelper.UserInfo.LoginType.TRYAL;
				RequestLGI0Login(loginParams);
		}
		
		private void LGI6HandleResponse(string coderun, System.Collections.Generic.Dictionary<byte,object> data)
		{
				LGI6_Response response = new LGI6_Response(data);
				
				if (response.ErrorCode != 0)
				{
					LoginRegisterFail(response.ErrorMsg);
					return;
				}
				
				Dictionary<String, object> loginParams = new Dictionary<String, object>();
				loginParams.Add("uname", response.Username);			
				loginParams.Add("pass", response.Password);
				loginType = ClientHelper.UserInfo.LoginType.FACEBOOK;
				RequestLGI0LoginFB(loginParams);
		}
		
		private void UDT0HandleResponse(string coderun, System.Collections.Generic.Dictionary<byte, object> data)
		{
			UDT0_Response response = new UDT0_Response(data);
			if (response.ErrorCode != 0f)
			{
                RequestUDT0SendClientInfo();
				return;
			}
			
			DataDispatchHelper.SetData(DataDispatchHelper.APP_FUNCTION, response.IsAppFullFunction);
			HideReconnecting();
		}

		private void FRI7HandleResponse(string coderun, System.Collections.Generic.Dictionary<byte, object> data)
		{
			FRI7_Response response = new FRI7_Response(data);
			
			if(response.ErrorCode == 0)
			{
				MonoBehaviourHelper.Instance.ExecuteIEnumerator(RegisterSendAllInvitableFriendsSuccess());
			}
		}

		void OnFacebookLogin(FBResult result)
		{
			Debug.LogError("FACEBOOK LOGIN : " + FB.IsLoggedIn);
			
			View.OnUpdateUI("UnlockClick", null);
			if(FB.IsLoggedIn)
			{
				FB.CheckFriendPermission(HandleCheckPermissionListener);
			}
			else{
				Dictionary<string, object> data = new Dictionary<string, object>();
				if(!string.IsNullOrEmpty(result.Error))
				{
					data.Add("msg", result.Error);
				}
				else{
					data.Add("msg", LangHelper.GetText("home_login_fb_fail"));
				}

                View.OnUpdateUI("OnLoginFBFail", data);
			}
		}
		
		void HandleCheckPermissionListener(bool passAble)
		{
			if(passAble)
			{
				Debug.Log("PASSABLE TRUE");
				View.OnUpdateUI("OpenLoadingMessage", null);
				FB.API("/me?fields=id,name,verified,first_name,last_name,email,link,gender,locale", HttpMethod.GET, GetFBDataCallback);
			}
			else{
				Debug.Log("PASSABLE FALSE");
                FB.API("me/permissions", HttpMethod.DELETE, RemovePermissionCallback);

				FB.LogoutFB();
			}
		}
		
		void GetFBDataCallback(FBResult result)
		{
			JSONNode obj = JSON.Parse(result.Text);
			Debug.Log("HomeController: GetFBDataCallback id: " + obj["id"]);
			Debug.Log("HomeController: GetFBDataCallback name: " + obj["name"]);
			Debug.Log("HomeController: GetFBDataCallback first_name: " + obj["first_name"]);
			Debug.Log("HomeController: GetFBDataCallback last_name: " + obj["last_name"]);
            Debug.Log("HomeController: GetFBDataCallback email: " + obj["email"]);
			Debug.Log("HomeController: GetFBDataCallback verified: " + obj["verified"]);
			Debug.Log("HomeController: GetFBDataCallback link: " + obj["link"]);
			Debug.Log("HomeController: GetFBDataCallback gender: " + obj["gender"]);
			Debug.Log("HomeController: GetFBDataCallback locale: " + obj["locale"]);


			Profile profile 	= new Profile();
			profile.Id 			= obj["id"];
			profile.Name		= obj["name"];
			profile.Firstname	= obj["first_name"];
			profile.Lastname	= obj["last_name"];
            if(obj["email"] !=null)
                profile.Email		= obj["email"];
            else
                profile.Email		= string.Empty;
			
			if(obj["verified"].Equals("true"))
			{
				profile.Verified	= true;
			}
			else if(obj["verified"].Equals("false"))
			{
				profile.Verified	= false;
			}
			profile.Link		= obj["link"];
			profile.Gender		= obj["gender"];
			profile.Avatar		= "https://graph.facebook.com/" + profile.Id + "/picture?width=200&height=200";
			profile.Locale = obj["locale"];
			
			
			RequestLGI6(profile);
			
			if(PlayerPrefs.GetInt("didSendAllFB", 0) == 0)
			{
				SendFullFBFriendsInGame(obj["name"]);
			}
		}


        #region SEND FULL FB FRIENDS FUNCTIONS
		
		private void SendFullFBInvitableFriends(string userName)
		{
			FB.LoadInvitableFriends((bool isSuccess, List<FacebookHelper.FacebookInvitableFriend> friendList)=>{
				if(isSuccess)
				{
					string[] regteredFriendsArray = new string[friendList.Count];

					for(int i = 0 ; i < regteredFriendsArray.Length ; i++)
					{
						regteredFriendsArray[i] = friendList[i].FacebookName;
					}
					
					RequestFRI7SendAllInvitableFriends(userName, regteredFriendsArray);
				}
			});
		}
		
		private void SendFullFBFriendsInGame(string userName)
		{
			FB.LoadFBFriends((bool isSuccess, List<FacebookHelper.FacebookInvitableFriend> friendList)=>{
				if(isSuccess)
				{
					string[] regteredFriendsArray = new string[friendList.Count];
					
					for(int i = 0 ; i < regteredFriendsArray.Length ; i++)
					{
						regteredFriendsArray[i] = friendList[i].FacebookName;
					}
					
					RequestFRI7SendAllInvitableFriends(userName, regteredFriendsArray);
				}
			});
		}
		
		void RemovePermissionCallback(FBResult result)
		{
			if (!string.IsNullOrEmpty (result.Error)) {
				Debug.Log ("Error Response:\n" + result.Error);
				Dictionary<string,object> data = new Dictionary<string, object>();
				data.Add("msg", LangHelper.GetText("home_login_fb_fail"));
				
				View.OnUpdateUI("OnLoginFBFail", data);
						
			} else {
				Debug.Log ("RemovePermissionCallback was successful!");
				Debug.Log("Result: " + result.Text);	
				Dictionary<string,object> data = new Dictionary<string, object>();
				data.Add("msg", LangHelper.GetText("home_login_fb_permission_require"));
				
				View.OnUpdateUI("OnLoginFBFail", data);
			}
		}

		void OnHideUnity(bool isGameShown)
		{
		}

        #endregion

		IEnumerator RegisterSendAllInvitableFriendsSuccess()
		{
			PlayerPrefs.SetInt("didSendAllFB", 1);
			yield return null;
		}
    }
}
