/*
 * Runs an input popup that the controller opens to ask the user for information, such as a new
 * phone number. It also fires the seven-day and lucky-day panels, shows short error toasts, and
 * shows a popup that leads to the home scene. Awake starts a RequireInfomationController and
 * registers the updater handlers. Start hides the panel and sends "EnableHandler" two seconds
 * later. The is_effect flag blocks button presses and new openings while a popup animation runs,
 * and is_show_exception queues exception toasts one after another.
 */
using UnityEngine;
using System.Collections;
using Model.Helper;
using DG.Tweening;
using Model.Object;
using System.Collections.Generic;

namespace View
{
	public class RequireInfomationViewScript : ViewScript
	{

		public delegate void CloseCallback ();
		public GameObject BgHide;
		public GameObject Background;
		public GameObject ExceptionSprite;
		public GameObject LoadingSprite;
		public UIInput Infomation;

		public UILabel 	Tittle;
		public UILabel	Content;
		public UILabel  OKLabel;
		public UILabel  CancelLabel;
		public UILabel  ExceptionLabel;

		public UIButton OKButton;
		public UIButton CancelButton;	

		private bool	is_show_exception;

		/// <summary>
		/// Set while a popup scale animation runs and cleared in its completion callback. OK and
		/// Cancel are ignored while it is set, and OpenPopupThread waits for it to clear.
		/// </summary>
		private bool	is_effect;
		private bool    is_show;
		private UIPanel this_panel;

		private bool is_clickable = true;

		void Awake () {

			this.Controller = new Controller.RequireInfomationController ();
			this.Controller.StartController (this);
			this.Controller.OnHandleEvent ("RegisterEVN0", null);
			EventDelegate.Add (OKButton.onClick, OKButtonClick);
			EventDelegate.Add (CancelButton.onClick, CancelButtonClick);

			RegisterUpdater (new UIUpdateEvent (OpenPopup));
			RegisterUpdater (new UIUpdateEvent (OpenSevenDay));
			RegisterUpdater (new UIUpdateEvent (OpenLuckyDay));
			RegisterUpdater (new UIUpdateEvent (UpdateUserInformation));
			RegisterUpdater (new UIUpdateEvent (ShowException));
			RegisterUpdater (new UIUpdateEvent (ShowLoading));
			RegisterUpdater (new UIUpdateEvent (ShowMessageMSG));
		}

		// Use this for initialization
		void Start () {

			base.Start ();
			this_panel = GetComponent<UIPanel> ();
			if (this_panel != null) {
				this_panel.alpha = 0;
			}

			// The controller is told to enable its handler only after a fixed 2-second delay.
			StartCoroutine (WaitForInitController(2f));

		}

		IEnumerator WaitForInitController(float time){
			
			yield return new WaitForSeconds (time);
			Controller.OnHandleEvent ("EnableHandler", null);
		}

		
		// Update is called once per frame
		void Update () {
			base.Update ();
		}

		private void OKButtonClick(){
			if (is_effect) {
				return;		
			}

			// The loading spinner stays up until UpdateUserInfo or an exception toast turns it
			// off.
			LoadingSprite.SetActive (true);
			Dictionary<string,object> param = new Dictionary<string, object> ();
			param.Add ("content", Infomation.value);
			Controller.OnHandleEvent ("ConfirmAction", param);
		}
		
		private void CancelButtonClick(){
			if (is_effect) {
				return;		
			}
			is_effect = true;
			// The popup shrinks first. Only when it finishes is the backdrop hidden, the
			// controller told "ClosePopup", and the panel made transparent.
			DialogHelper.PopupEffect (Background, Vector3.zero, true, delegate {

				BgHide.SetActive(false);
				is_effect = false;
				Controller.OnHandleEvent ("ClosePopup", null);
				if (this_panel != null) {
					this_panel.alpha = 0;
				}
			});
		}

		#region UPDATER

		private void OpenPopup(Dictionary<string,object> param){

			int type = (int)param ["type"];
			string content = (string)param ["content"];

			bool from_main = (bool)param ["from_main"];

			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			// Requests from the main flow run as a plain coroutine and do not signal the
			// OnIEnumeratorEnd. Other requests go through RunViewScript.
			if (from_main) {

				StartCoroutine (OpenPopupThread (type,content, from_main, wait));


			} else {
				IEnumeratorS start = new IEnumeratorS (OpenPopupThread (type,content, from_main, wait), wait);
				RunViewScript (start, false);
			}

		}

		IEnumerator OpenPopupThread(int type, string content,bool from_main, OnIEnumeratorEnd onend){

			// The 0.7 second delay, followed by waiting until no effect is running, keeps the
			// popup from opening over a closing animation.
			yield return new WaitForSeconds (0.7f);
			while (is_effect) {
				yield return null;		

			}

			GetComponent<UIPanel> ().alpha = 1;
			is_effect = true;
			BgHide.SetActive (true);
			if (this_panel != null) {
				this_panel.alpha = 1;
			}
			DialogHelper.PopupEffect (Background, Vector3.one, false, delegate {
				is_effect = false;
			});
			Content.text = content;

			Infomation.value = string.Empty;
			// Type 1 asks for a phone number with a numeric keypad, and type 0 is a plain
			// announcement. Any other type keeps the title, keyboard and cancel label from the
			// previous opening.
			if (type == 1) {

				Tittle.text = LangHelper.GetText ("change_phone");
				Infomation.keyboardType = UIInput.KeyboardType.NumberPad;
				CancelLabel.text = LangHelper.GetText("cancel_next_time");
			}

			else if (type == 0) {
				Tittle.text = LangHelper.GetText ("annoucement_title");
				Infomation.keyboardType = UIInput.KeyboardType.Default;
				CancelLabel.text = LangHelper.GetText("cancel");
			}
			yield return null;
			if (!from_main) {
				onend.OnEnd (this);
			}
			


		}

		private void OpenSevenDay(Dictionary<string,object> param){
			
			
			bool from_main = (bool)param ["from_main"];
			
			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			
			if (from_main) {
				StartCoroutine (OpenSevenDayThread (from_main, wait));
			} else {
				IEnumeratorS start = new IEnumeratorS (
					OpenSevenDayThread (from_main, wait), wait);
				RunViewScript (start, false);
			}
			
		}
		
		IEnumerator OpenSevenDayThread( bool from_main, OnIEnumeratorEnd onend){

			Debug.Log ("SHOW SEVEN");
			SevenDayInitializer.Instance.SevenDayButtonClick ();
			yield return null;
			if (!from_main) {
				onend.OnEnd (this);
			}

		}
		private void OpenLuckyDay(Dictionary<string,object> param){
			
			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			
			IEnumeratorS start = new IEnumeratorS (
				OpenLuckyDayThread (wait), wait);
			RunViewScript (start, false);
			
		}
		
		IEnumerator OpenLuckyDayThread( OnIEnumeratorEnd onend = null){
			
			LuckyDayInitializer.Instance.LuckyDayButtonClick ();
			yield return null;
			if (onend != null) {
				onend.OnEnd (this);
			}
			
		}

		private void UpdateUserInformation(Dictionary<string,object> param)
		{
			Debug.Log ("UPDATE USER INFO _ 1");
			string full_name = (string)param ["full_name"];

			
			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			IEnumeratorS start = new IEnumeratorS(UpdateUserInfo(full_name, wait), wait);
			RunViewScript (start, false);
		}

		/// <summary>
		/// is_effect is set before the close animation starts and cleared in its callback, so OK
		/// and Cancel are blocked while the popup shrinks.
		/// </summary>
		private IEnumerator UpdateUserInfo(string full_name, OnIEnumeratorEnd onend){

			is_effect = true;
			LoadingSprite.SetActive (false);

			ClientHelper.UserInfo.DISPLAY_NAME = full_name;
			FooterViewScript.Instance.UpdateUserInfo();
			DialogHelper.PopupEffect (Background, Vector3.zero, true, delegate {
				
				BgHide.SetActive(false);
				
				if (this_panel != null) {
					this_panel.alpha = 0;
				}
				is_effect = false;



			});

			yield return null;
			onend.OnEnd (this);

		}

		private void ShowException(Dictionary<string,object> param)
		{
			string msg = (string)param ["msg"];
			StartCoroutine (ShowExceptionThread (msg, 1.5f));
		}
		
		IEnumerator ShowExceptionThread(string msg, float time)
		{
			// A new toast waits until the previous one has finished hiding, so messages appear one
			// at a time, each shown for about 1.5 seconds plus its animations.
			while (is_show_exception) {
				yield return null;		
			}
			Debug.Log ("TAT LOADING");
			LoadingSprite.SetActive (false);
			is_show_exception = true;
			ExceptionLabel.text = msg;
			DialogHelper.PopupEffect (ExceptionSprite, Vector3.one, false);
			yield return new WaitForSeconds (time);
			DialogHelper.PopupEffect (ExceptionSprite, Vector3.zero, true, delegate {

				is_show_exception = false;

			});
		}

		private void ShowLoading(Dictionary<string,object> param)
		{
			bool is_show = (bool)param ["is_show"];
			bool from_main = (bool)param ["from_main"];
			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			if (from_main) {
				LoadingSprite.SetActive (is_show);
			} else {
				IEnumeratorS start = new IEnumeratorS (ShowLoadingThread (is_show, wait), wait);
				RunViewScript (start, false);
			}
		}

		private IEnumerator ShowLoadingThread(bool is_show, OnIEnumeratorEnd onend)
		{
			LoadingSprite.SetActive (is_show);
			yield return null;
			onend.OnEnd (this);
		}

		private void ShowMessageMSG(Dictionary<string,object> param)
		{
			string msg = (string)param ["msg"];
			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			IEnumeratorS start = new IEnumeratorS(ShowMessageMGSThread(msg, wait), wait);
			RunViewScript (start, false);
		}

		private IEnumerator ShowMessageMGSThread(string msg, OnIEnumeratorEnd onend)
		{
			// Confirming loads "HomeScene" and sets the TRIAL_REGISTER flag in DataDispatchHelper.
			PopupViewScript.GetInstance().ShowFullPopup(msg, delegate {

				LobbyViewScript.Instance.LoadScene("HomeScene");
				DataDispatchHelper.SetData(DataDispatchHelper.TRIAL_REGISTER, true);
			}, null, "home_register", "cancel", -1, string.Empty, -1);
			yield return null;
			onend.OnEnd (this);
		}

		private void SetClickable(Dictionary<string,object> param)
		{

		}
		#endregion
	}
}
