/*
 * Shows a scrolling list of mission rows and the reward flow for them. Awake registers updater
 * handlers and starts a MissionController. The controller drives the view through those handlers,
 * and most of them wrap their work in a coroutine and hand it to RunViewScript with an
 * OnIEnumeratorEnd that the coroutine signals when done. OpenMission slides the panel in and
 * requests the missions. Clicking a row sends its index back as "GetReward", and closing slides
 * the panel out and destroys every row. The is_show flag gates row building and clicks, so updates
 * that arrive while the panel is closed or animating are dropped.
 */
using UnityEngine;
using System.Collections;
using Model.Helper;
using System.Collections.Generic;
using System;
using Model.Object;

namespace View
{
	public class MissionViewScript : ViewScript
	{
		/// <summary>
		/// JumpTo reads an int from the controller and casts it to this enum, so the order of these
		/// values has to match the numbers the controller sends.
		/// </summary>
		public enum Destination
		{
			NONE,PROFILE, SETTING,SETTING_INFORMATION,IAP,MAINGAME
		}

		public GameObject LoadingSprite;
		public UIButton MissionButton;
		public UIButton ExitButton;
		public GameObject Background;
		public GameObject MissionContainer;

		[Header("Prefab")]
		public UnityEngine.Object ItemPrefab;
		public UIScrollView ScrollView;


		/// <summary>
		/// True from OpenMission until an exit starts, and false during the reward animation.
		/// ShowItem, ItemClick and StartLoadingImageItem do nothing while it is false.
		/// </summary>
		private bool is_show;
		private bool isClose;
		/// <summary>
		/// Holds each row's button object, not the row root. A row's position in this list is the
		/// index sent with "GetReward", and ShowItems reuses a row by taking the button's parent.
		/// </summary>
		private List<GameObject> list_item = new List<GameObject>();
		List<UITexture> lstTexture = new List<UITexture>();
		List<string> lstUrl = new List<string>();

		void Awake ()
		{
			EventDelegate.Add (ExitButton.onClick, ExitButtonClick);
			// The handlers are registered before the controller is created and started, so they
			// are already in place when the controller first pushes an update.
			RegisterUpdater(new UIUpdateEvent(ShowItem));
			RegisterUpdater(new UIUpdateEvent(UpdateMoney));
			RegisterUpdater(new UIUpdateEvent(ShowMessage));
			RegisterUpdater(new UIUpdateEvent(ShowAnimation));
			RegisterUpdater(new UIUpdateEvent(JumpTo));
			RegisterUpdater(new UIUpdateEvent(ClearAllItem));
			RegisterUpdater(new UIUpdateEvent(ShowOrHideLoading));

			this.Controller = new Controller.MissionController ();
			Controller.StartController (this);


		}
		// Use this for initialization
		void Start ()
		{
			
		}
		
		// Update is called once per frame
		void Update ()
		{
			base.Update();
		}


		private void ExitButtonClick()
		{
			// is_show is cleared at once, so rows and clicks that arrive while the panel slides
			// out are ignored.
			is_show = false;

			if (ImageLoadHelperTLMN.Instance.isLoadImg) {
				StartCoroutine (waittingClose ());
			} else {
				StartCoroutine(waittingAndClose());
			}
		}

		IEnumerator waittingClose(){
			yield return new WaitForSeconds (0.2f);
			if (!isdestroyed) {
				Close ();
			}
		}

		IEnumerator waittingAndClose(){
			// Close sets isClose right away, so the loop normally runs Close once, waits 0.5
			// seconds, and then breaks on the next pass.
			while (!IsDestroyed) {
				if(!isClose){
					if (ImageLoadHelperTLMN.Instance.isLoadImg) {
						yield return new WaitForSeconds (0.2f);
					}
					Close ();
					yield return new WaitForSeconds (0.5f);
				} else {
					break;
				}

			}
		}

		void Close() { 

			isClose = true;
			// Slides the background down to y = -660 over 0.3 seconds. Only after that does it
			// disable the container's collider, destroy the rows, and hide the container.
			DialogHelper.FeatureEffect (Background, new Vector3 (0, -660f, 0), delegate {
				MissionContainer.GetComponent<BoxCollider> ().enabled = false;
				ClearAllItem (new Dictionary<string, object> ());
				lstTexture.Clear ();
				lstUrl.Clear ();
				MissionContainer.GetComponent<UIWidget> ().alpha = 0;
			}, 0.3f);
		}


		public void OpenMission()
		{
			isClose = false;
			is_show = true;
			// The missions are requested only after the 0.3 second slide-in ends, while the
			// collider and alpha are turned on right away.
			DialogHelper.FeatureEffect (Background, Vector3.zero, delegate {
				Controller.OnHandleEvent ("EVN2RequestMission", null);

			}, 0.3f);
			MissionContainer.GetComponent<BoxCollider> ().enabled = true;
			MissionContainer.GetComponent<UIWidget> ().alpha = 1;
		}

		private void ItemClick(GameObject sender)
		{
			if (!is_show)
				return;
			// Matches the sender by reference against the stored buttons. For example, a click on
			// the third row's button sends index 2.
			for (int i = 0; i < list_item.Count; i++) {
				if (sender == list_item [i]) {
					Dictionary<string,object> param = new Dictionary<string, object>();
					param.Add ("index", i);
					Controller.OnHandleEvent ("GetReward", param);
					break;
				}
			}
		}

		#region UPDATER

		private void ShowItem(Dictionary<string,object> param)
		{
			if (!is_show)
				return;
			string title = (string)param ["tittle"];
			string content = (string)param ["content"];
			string button_content = (string)param ["button_content"];
			string url = (string)param ["url"];
			bool is_active_btn = (bool)param ["active"];
			float progress = -1;
			// Every key read here must be present with exactly this boxed type, for example "coin"
			// as a long and "index" as an int, or the cast throws. The title is read from the key
			// "tittle".
			int index = (int)param ["index"];
			int length = (int)param ["length"];
			progress = (float)param ["progress"];
			long silver = (long)param ["coin"];
			string id = (string)param ["id"];
			int total = (int)param ["total"];
			int type = (int)param ["mission_type"];
			bool is_dragable = (bool)param ["is_dragable"];

			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			IEnumeratorS start = new IEnumeratorS (ShowItems (index, length, id, type, total, url, title, content, button_content, silver, progress, is_active_btn, is_dragable, wait), wait);
			RunViewScript (start, false);
		}

		private IEnumerator ShowItems(int index, int length, string id, int type, int total , string url , string title, string content, string button_content, long coin, float progress, bool is_active_button, bool is_dragable, OnIEnumeratorEnd onend)
		{
			if (index < 0 || ItemPrefab == null)
				yield break;
			GameObject go = null;
			// An index already in the list reuses that row's root object. A larger index
			// instantiates a new row, which is only appended to list_item further down, so rows
			// are expected to arrive in index order.
			if (index < list_item.Count) {
				go = list_item [index].transform.parent.gameObject;
			} else {
				go = Instantiate (ItemPrefab) as GameObject;
			}
			go.transform.parent = ScrollView.transform;
			go.transform.localScale = Vector3.one;

			go.GetComponent<UIDragScrollView> ().enabled = is_dragable;
			// Each row sits 134 units lower than the one before. Index 0 gets vertical offsets 402
			// and 0, and index 2 gets 134 and -268.
			go.GetComponent<UIWidget> ().SetAnchor (ScrollView.gameObject, 0, 402 - 134 * index, 0, 0 - 134 * index);


			go.GetComponent<UIWidget> ().alpha = 0;
			TweenAlpha tween = TweenAlpha.Begin (go, 0.4f, 1);
			// Rows fade in over 0.4 seconds, staggered by 0.05 seconds each, so row 3 starts after
			// 0.15 seconds.
			tween.delay = 0.05f * index;

			UIButton button = go.GetComponentInChildren<UIButton> ();
			// A click listener is attached only when the row is first created, so reused rows do
			// not get duplicate handlers.
			if (index >= list_item.Count) {
				UIEventListener.Get (button.gameObject).onClick += ItemClick;
				list_item.Add (button.gameObject);
			}
			if (button != null) { //Set Name Button

				UILabel name = button.transform.GetChild(0).GetComponent<UILabel>();
				if(name != null)
				{
					name.text = button_content;
				}
				if (is_active_button) {
					button.enabled = true;
					button.GetComponent<UISprite> ().alpha = 1;
				} else {

					button.enabled = false;
					button.GetComponent<UISprite>().alpha = .5f;
				}
			}

			// The row prefab is read by child position: 0 is the icon, 1 the title, 2 the content,
			// 4 holds the coin label, and 6 the progress slider.
			UILabel title_label = go.transform.GetChild (1).GetComponent<UILabel> ();

			UISprite tex = go.transform.GetChild (0).GetComponent<UISprite> ();
			if(GlobalVariable.AtalsMission != null)
			{
				tex.atlas = GlobalVariable.AtalsMission;
			}
			// The icon sprite is named after the mission type number, for example type 3 uses the
			// sprite "3".
			tex.spriteName = type.ToString();
			UnityEngine.Debug.LogError("TYPE : " + type.ToString());
			UILabel content_label = go.transform.GetChild (2).GetComponent<UILabel> ();
			UILabel coin_label = go.transform.GetChild (4).transform.GetChild(0).GetComponentInChildren<UILabel> ();
			UISlider slider = go.transform.GetChild (6).GetComponent<UISlider> ();

			if (title_label != null) {
				title_label.text = title;
			}


			if (content_label != null) {
				content_label.text = content;
			}
			if (coin_label != null) {
				coin_label.text = "+ " + MoneyHelper.FormatRelativelyWithoutUnit (coin);
			}
			if (slider != null) {
				// A negative progress, such as the -1 default, hides the slider. Otherwise the
				// value is shown as is.
				if (progress < 0) {
					slider.gameObject.SetActive (false);
				} else {
					slider.gameObject.SetActive (true);
					slider.value = progress;
				}
			}
			yield return null;
			onend.OnEnd (this);
		}

		/// <summary>
		/// Loads the images one after another: each download's callback starts the next index,
		/// until maxLength - 1 is reached. Only one request is in flight at a time.
		/// </summary>
		void StartLoadingImageItem(string url,int maxLength, int index)
		{
			if (isdestroyed || !is_show) {
				return;
			}
			if (lstTexture [index] != null && lstUrl[index] != null) {

				ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(url,lstTexture[index],null, false,delegate(UnityEngine.WWW WWW) {

					if(index<maxLength-1)
					{
						StartLoadingImageItem(lstUrl[index+1],maxLength, index+1);
					}
				});
			}

		}

		private void ClearAllItem(Dictionary<string,object> param)
		{
			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			IEnumeratorS start = new IEnumeratorS(ClearAllItem (wait), wait);
			RunViewScript (start, false);
		}

		private IEnumerator ClearAllItem(OnIEnumeratorEnd onend = null)
		{
			List<GameObject> list = new List<GameObject> ();
			// The children are copied to a list before Destroy is called, and list_item is emptied
			// so the next ShowItem rebuilds the rows from index 0.
			for (int i = 0; i < ScrollView.transform.childCount; i++) {
				list.Add (ScrollView.transform.GetChild (i).gameObject);
			}
			for (int i = 0; i < list.Count; i++) {
				Destroy (list [i]);
			}
			list_item.Clear ();
			yield return null;
			if (onend != null)
				onend.OnEnd (this);
		}

		private void UpdateMoney(Dictionary<string,object> param)
		{
			long gold = (long)param ["gold"];
			long silver = (long)param ["silver"];

			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			IEnumeratorS start = new IEnumeratorS(UpdateMoneyThread(gold,silver, wait), wait);
			RunViewScript (start, false);
		}

		private IEnumerator UpdateMoneyThread(long gold,long silver, OnIEnumeratorEnd onend)
		{
			// The footer display and the cached user balances are updated together from the same
			// values.
			FooterViewScript.Instance.UpdateMoneyUser (gold, silver);
			ClientHelper.UserInfo.CASH_GOLD = gold;
			ClientHelper.UserInfo.CASH_SILVER = silver;
			yield return null;

			onend.OnEnd (this);
		}

		private void ShowAnimation(Dictionary<string,object> param)
		{
			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			IEnumeratorS start = new IEnumeratorS(ShowAnimationThread(1,wait), wait);
			RunViewScript (start, false);
		}

		private IEnumerator ShowAnimationThread(int type,OnIEnumeratorEnd onend)
		{
			// Turning is_show off during the 1.6 second silver rain drops any row updates that
			// arrive meanwhile. The mission list is then requested again so the rows are redrawn
			// after a reward.
			is_show = false;
			AnimationViewScript.Instance.ShowAnimation (AnimationViewScript.AnimationType.SILVER_RAIN, Vector3.zero, -1);
			yield return new WaitForSeconds (1.6f);
			Controller.OnHandleEvent ("EVN2RequestMission", null);
			is_show = true;
			onend.OnEnd (this);
		}

		private void ShowMessage(Dictionary<string,object> param)
		{
			string msg = (string)param ["msg"];
			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			IEnumeratorS start = new IEnumeratorS(ShowMessage(msg, wait), wait);
			RunViewScript (start, false);
		}

		private IEnumerator ShowMessage(string msg, OnIEnumeratorEnd onend)
		{
			PopupViewScript.GetInstance().ShowAlertPopup (msg, null, "ok_default", -1, string.Empty, -1);
			yield return null;
			onend.OnEnd (this);
		}

		private void JumpTo(Dictionary<string,object> param)
		{
			Destination type = (Destination)((int)param ["type"]);
			// Every branch, including the default alert, ends with ExitButtonClick, so the mission
			// panel always closes after a jump.
			switch (type) {
				case Destination.PROFILE:
					ProfileViewScript.Instance.OpenProfile (ClientHelper.UserInfo.UNAME, ClientHelper.UserInfo.DISPLAY_NAME, null, false);
					break;
				case Destination.SETTING:
					DropdownMenuView.Instance.SettingItemClick ();
					break;
				case Destination.SETTING_INFORMATION:
				SettingView.Instance.OpenChangeInfor_External();
					break;
				case Destination.IAP:
				IAPInitializer.Instance.OpenIAP(new GameObject());
					break;
				case Destination.MAINGAME:
					string msg = (string)param ["content"];
					PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "ok_default", -1, string.Empty, -1);
					break;
				default:
					PopupViewScript.GetInstance().ShowAlertPopup("Chức năng chưa hỗ trợ", null, "ok_default", -1, string.Empty, -1);
				break;
			}
			ExitButtonClick ();
		}

		private void ShowOrHideLoading(Dictionary<string,object> param)
		{
			bool is_show = (bool)param ["is_show"];
			bool from_main = (bool)param ["from_main"];
			OnIEnumeratorEnd wait = new OnIEnumeratorEnd ();
			// An update from the main flow is applied at once. Any other update goes through
			// RunViewScript like the other handlers.
			if (from_main) {
				LoadingSprite.SetActive (is_show);
			} else {
				IEnumeratorS start = new IEnumeratorS (ShowOrHideLoadingThread (is_show, wait), wait);
				RunViewScript (start, false);
			}
		}

		private IEnumerator ShowOrHideLoadingThread(bool is_show, OnIEnumeratorEnd onend)
		{
			LoadingSprite.SetActive (is_show);
			yield return null;
			onend.OnEnd (this);
		}
		#endregion
	}
}
