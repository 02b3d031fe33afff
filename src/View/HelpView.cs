/*
 * In-game help panel with a guide tab, a support-chat tab and a contact tab. Awake creates and
 * starts a HelpController, registers GetChatResponse as an updater, and wires the buttons the same
 * way as the home help panel. Sending a chat message, or opening the chat tab, shows the loading
 * effect and locks tab switching until the reply arrives. GetChatResponse builds the conversation
 * text and runs a coroutine through RunViewScript that shows any error, writes the chat, hides
 * loading and unlocks the tabs. Tabs, content containers and subtabs are paired by index and faded
 * with TweenAlpha.
 */
using UnityEngine;
using System.Collections;
using Controller;

using Model.Object;
using Model.Helper;
using static Model.Helper.ClientHelper;

using GameProtocol.MSG;

using System.Collections.Generic;

using static Model.Helper.SettingHelper;

using DG.Tweening;

namespace View{
	public class HelpView : ViewScript {
		
		public static HelpView Instance;		
		public UIWidget HelpScene;

		public GameObject LoadingEffect;
		public UIInput InputChat;
		public GameObject BtnSendChat;		
		public UILabel DisplayChat;
		
		public UILabel GuideText;
		public GameObject BtnExit;
		
		public List<GameObject> ListTab = new List<GameObject>();
		public List<GameObject> ListContentContainer = new List<GameObject> ();
		public List<GameObject> ListSubtab = new List<GameObject>();
		
		public GameObject Contact_Viber;
		public GameObject Contact_Phone;
		public GameObject Contact_Facebook;
		public GameObject Contact_Email;
		public GameObject Contact_Web;
		
		public GameObject ListGameScrollView;
		//call
		private ViberEmailAndroid viberPlugin;
		
		/// <summary>
		/// False from the moment a chat request is sent until its reply is applied. TabClick
		/// ignores every call in that window, including the resets made by OpenScene and ExitClick.
		/// </summary>
		private bool tabClickable = true;
		
		private Vector3 startFloatPos = new Vector3(0, 700.0f, 0);
		
		private float MOVE_DURATION = 0.3f;
		private float ALPHA_DURATION = 0.1f;

		void Awake(){
			Instance = this;
			Controller = new HelpController();
			Controller.StartController(this);
			
			RegisterUpdater(GetChatResponse);
			
			viberPlugin = GetComponent<ViberEmailAndroid>();
			
			for(int i = 0; i < ListTab.Count; i++){				
				UIEventListener.Get(ListTab[i]).onClick += TabClick;
				if(i != 0)
				{
					ListTab[i].transform.GetChild(0).GetComponent<UISprite>().alpha = 0;						
				}
			}
			
			for(int i = 0; i < ListSubtab.Count; i++){
				UIEventListener.Get (ListSubtab[i]).onClick += SubtabClick;
				if(i != 0)
				{
					ListSubtab[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = "btn_Server";
				}
			}
			
			for(int i = 0; i < ListContentContainer.Count; i++){
				if(i == 0)
				{
					ListContentContainer[i].GetComponent<UIWidget>().alpha = 1;
				}else{
					ListContentContainer[i].GetComponent<UIWidget>().alpha = 0;
				}
			}
			
			UIEventListener.Get (Contact_Viber).onClick += Contact_ViberClick;
			UIEventListener.Get (Contact_Phone).onClick += Contact_PhoneClick;
			UIEventListener.Get (Contact_Facebook).onClick += Contact_FacebookClick;
			UIEventListener.Get (Contact_Email).onClick += Contact_EmailClick;
			UIEventListener.Get (Contact_Web).onClick += Contact_WebClick;
			UIEventListener.Get (BtnExit).onClick += ExitClick;			
			UIEventListener.Get (BtnSendChat).onClick += SendChatClick;			
		}
		
		public void SendChatClick(GameObject sender){
			// Whitespace-only input is dropped. The field is cleared before the request goes out.
			string chatText = InputChat.value.Trim ();
			if(!string.IsNullOrEmpty(chatText)){
				this.InputChat.value = string.Empty;
				SendRequest_Chat(chatText);
			}
		}
		
		public void SendRequest_Chat(string str){
			LoadingEffect.SetActive(true);
			// Locks the tabs until SendUpdateToMainThread unlocks them; if no reply ever comes,
			// they stay locked.
			tabClickable = false;
			Dictionary<string, System.Object> sender_obj = new Dictionary<string, System.Object>();
			sender_obj.Add("clientMsg", str);
			Controller.OnHandleEvent("MSG11ChatServer_Request", sender_obj);
		}
		
		public void GetChatResponse(Dictionary<string, System.Object> data){
			
			// The data must hold a short under "code" and a Chat array under "conversation". A
			// nonzero code also needs a string under "message", otherwise the casts or lookups
			// throw.
			short code = (short)data ["code"];
			Chat[] conversation = (Chat[])data["conversation"];
			string msg = string.Empty;
			
			// Each message is appended on a new line as coloured name markup plus content. For
			// example, user "bob" saying "hi" adds "\n[f4d08a]bob:[-] hi". Lines from UNAME show
			// DISPLAY_NAME when it is set, and otherwise the first message's username.
			string textPut = LangHelper.GetText("default_chat_help");
			if(code == 0)
			{
				if(conversation.Length > 0){
					
					string username = !string.IsNullOrEmpty(UserInfo.DISPLAY_NAME)
						? UserInfo.DISPLAY_NAME
							: conversation[0].Username;
					
					for(int i = 0; i < conversation.Length; i++){

						textPut +="\n" + "[f4d08a]" + (conversation[i].Username == UserInfo.UNAME ? username : conversation[i].Username) + ":[-] " + conversation[i].Content;

					}
				}
			}else{
				// On an error the conversation is not read, so the display is reset to just the
				// default line.
				msg = (string)data["message"];
			}
			
			// The same onend goes to both the coroutine and IEnumeratorS; the coroutine signals it
			// after one frame.
			OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
			
			IEnumeratorS ienu = new IEnumeratorS(SendUpdateToMainThread(msg, textPut, onend), onend);
			RunViewScript(ienu);

		}
		
		private IEnumerator SendUpdateToMainThread(string msg, string content, OnIEnumeratorEnd onend){
			if(!string.IsNullOrEmpty(msg)){
				PopupViewScript.GetInstance().ShowAlertPopup(msg);
			}
			
			DisplayChat.text = content;
			LoadingEffect.SetActive(false);
			tabClickable = true;
			
			yield return null;

			onend.OnEnd(this);
		}
		
		public void OpenScene(){		
			this.TabClick(this.ListTab[0]);
		}
		
		public void TabClick(GameObject sender){
			// Blocks tab switching while a chat request is waiting for its reply.
			if(!this.tabClickable)
			{
				return;
			}
			
			for(int i = 0; i < ListTab.Count; i++){
				GameObject BackGround = ListTab[i].transform.GetChild(0).gameObject;				
				if(BackGround.name == "ActiveBackground"){					
					if(ListTab[i] == sender){						
						TweenAlpha.Begin(BackGround, ALPHA_DURATION, 1);						
						TweenAlpha.Begin(ListContentContainer[i], ALPHA_DURATION, 1);
						if(i == 0)
						{
							// Tabs are matched by both index and name; a tab at the right index
							// with a different name gets only the fade.
							if(ListTab[i].name == "Tab 1")
							{
								this.InputChat.value = string.Empty;
								this.SubtabClick(this.ListSubtab[0]);
								GuideText.parent.GetComponent<UIScrollView>().ResetPosition();
								ListGameScrollView.GetComponent<UIScrollView>().ResetPosition();
							}
						}else if(i == 1)
						{
							if(ListTab[i].name == "Tab 2")
							{
								// Selecting the chat tab sends an empty message whose reply
								// refreshes the display. This path bypasses the empty-text check
								// in SendChatClick and also locks the tabs.
								this.SendRequest_Chat(string.Empty);
							}
						}else if(i == 2)
						{
							if(ListTab[i].name == "Tab 3")
							{
								this.InputChat.value = string.Empty;
							}
						}
						
					}else{						
						TweenAlpha.Begin(BackGround, ALPHA_DURATION, 0);						
						TweenAlpha.Begin(ListContentContainer[i], ALPHA_DURATION, 0);
					}
				}
			}
		}

		public void SubtabClick(GameObject sender){
			// The scroll position is reset before the text changes. The sender is ignored, so
			// every subtab shows the same guide.
			GuideText.parent.GetComponent<UIScrollView>().ResetPosition();
			GuideText.text = LangHelper.GetText("home_help_guide_content_xocdia");
		}

		public void ExitClick(GameObject sender){
			// If a chat reply is still pending, this reset is ignored, but the panel still slides
			// away.
			TabClick(ListTab[0]);
			HelpScene.transform.DOLocalMoveY(startFloatPos.y, MOVE_DURATION).OnComplete(()=>{
				HelpScene.alpha = 0;
			});
		}

		// call actions
		public void Contact_ViberClick(GameObject sender){
			Sound.SoundId snd = Sound.SoundId.ButtonClick;
			Sound.PlaySound(snd);

			Debug.Log ("Callviber");
			// Calls through the messaging app when it is installed, and otherwise opens its store
			// page.
			if (viberPlugin.CheckAppInstalled ("com.viber.voip")) {
				viberPlugin.CallViber ("0900000000");
			} else {
				viberPlugin.OpenMarket ("com.viber.voip");
			}
		}

		public void Contact_PhoneClick(GameObject sender){
			Sound.SoundId snd = Sound.SoundId.ButtonClick;
			Sound.PlaySound(snd);

			Debug.Log ("Calldirect");
			Application.OpenURL("tel://+10000000000");
		}

		// facebook fanpage
		public void Contact_FacebookClick(GameObject sender){
			Sound.SoundId snd = Sound.SoundId.ButtonClick;
			Sound.PlaySound(snd);

			Debug.Log ("Facebook click");
			
			Application.OpenURL("https://www.facebook.com/examplegamepage/");
		}
		
		// Email
		public void Contact_EmailClick(GameObject sender){
			Sound.SoundId snd = Sound.SoundId.ButtonClick;
			Sound.PlaySound(snd);

			Debug.Log ("Email click");
			// NoEmailApp opens a mail app's store page when the plugin finds no way to send mail.
			viberPlugin.SendEmail("support@gamesite.example", this.NoEmailApp);
		}
		
		public void Contact_WebClick(GameObject sender){
			// Unlike the other contact buttons, this one plays no click sound.
			Application.OpenURL("http://www.gamesite.example");
		}
		
		private void NoEmailApp(){
			viberPlugin.OpenMarket ("com.google.android.gm");
		}
	}
}
