/*
 * Home-screen help panel. Awake wires the tab, subtab and contact buttons, shows only the first
 * tab's background and content, and loads the guide text. Tabs and content containers are paired
 * by index, so TabClick fades the clicked tab's background and matching container in and fades
 * every other pair out. The panel slides down from startFloatPos on open, slides back up on exit,
 * and turns transparent afterwards. Contact buttons play a click sound and then open a messaging
 * app, the dialer, a social page, a mail composer or a web site. When the messaging app or a mail
 * client is missing, they open a store page instead.
 */
using UnityEngine;
using System.Collections.Generic;
using Model.Helper;
using static Model.Helper.SettingHelper;

using DG.Tweening;

namespace View{
	public class HelpHomeView : ViewScript {
		
		public static HelpHomeView Instance;		
		public UIWidget HelpHomeScene;
		
		public UILabel GuideText;
		public GameObject BtnExit;
		public GameObject BtnHelpHome;
		
		public List<GameObject> ListTab = new List<GameObject>();
		public List<GameObject> ListContentContainer = new List<GameObject> ();
		public List<GameObject> ListSubtab = new List<GameObject>();
		
		public GameObject Contact_Viber;
		public GameObject Contact_Phone;
		public GameObject Contact_Facebook;
		public GameObject Contact_Email;
		public GameObject Contact_Web;
		
		public GameObject ListGameScrollView;
		
		/// <summary>
		/// Hidden position 700 units above the resting point; opening and exit tweens move between
		/// this y and 0.
		/// </summary>
		private Vector3 startFloatPos = new Vector3(0, 700.0f, 0);
		private float MOVE_DURATION = 0.3f;
		private float ALPHA_DURATION = 0.1f;
		//call
		private ViberEmailAndroid viberPlugin;
	

		void Awake(){
			Instance = this;

			//call
			this.viberPlugin = GetComponent<ViberEmailAndroid>();

			// ListTab and ListContentContainer must have matching order and length. Each tab's
			// first child is its background sprite, and every background except tab 0's starts
			// invisible.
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
			
			// Only the first content container starts visible, which matches the first tab being
			// the highlighted one.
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
			UIEventListener.Get (BtnHelpHome).onClick += BtnHelpHomeClick;					
			
			GuideText.text = LangHelper.GetText("home_help_guide_content_xocdia");
		}
		
		public void BtnHelpHomeClick(GameObject sender){
			// A null sender does nothing. Opening always resets to the first tab.
			if(sender != null){
				HelpHomeScene.transform.localPosition = startFloatPos;				
				HelpHomeScene.alpha = 1;
				HelpHomeScene.transform.DOLocalMoveY (Vector3.zero.y, MOVE_DURATION);
				this.TabClick(this.ListTab[0]);
			}

		}
		
		public void ExitClick(GameObject sender){
			// Resets to the first tab before sliding out, so the next open starts there. Alpha
			// drops to 0 only once the slide has finished.
			this.TabClick(this.ListTab[0]);
			HelpHomeScene.transform.DOLocalMoveY(startFloatPos.y, MOVE_DURATION).OnComplete(()=>{
				HelpHomeScene.alpha = 0;
			});
		}
		
		public void TabClick(GameObject sender){		
			for(int i = 0; i < ListTab.Count; i++){
				GameObject BackGround = ListTab[i].transform.GetChild(0).gameObject;				
				// Only tabs whose first child is named ActiveBackground take part. Others, and
				// their containers, are left untouched.
				if(BackGround.name == "ActiveBackground"){					
					if(ListTab[i] == sender){						
						TweenAlpha.Begin(BackGround, ALPHA_DURATION, 1);						
						TweenAlpha.Begin(ListContentContainer[i], ALPHA_DURATION, 1);
						// The first tab, when named "Tab 1", also reloads the guide text and
						// scrolls both scroll views back to the top.
						if(i == 0)
						{
							if(ListTab[i].name == "Tab 1")
							{
								this.SubtabClick(this.ListSubtab[0]);
								GuideText.parent.GetComponent<UIScrollView>().ResetPosition();
								ListGameScrollView.GetComponent<UIScrollView>().ResetPosition();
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
			// The sender is ignored, so every subtab shows the same guide text.
			GuideText.text = LangHelper.GetText("home_help_guide_content_xocdia");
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

			Debug.Log ("SentEmail");
			Debug.Log ("Facebook click");

			Application.OpenURL("https://www.facebook.com/examplegamepage/");
		}

		// Email
		public void Contact_EmailClick(GameObject sender){
			Sound.SoundId snd = Sound.SoundId.ButtonClick;
			Sound.PlaySound(snd);

			Debug.Log ("Email click");
			// NoEmailApp is the fallback the plugin gets for when no mail app can handle the
			// request.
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
