/*
 * Drives the invite-friends panel, which shows one of three friend lists (type 0, 1 or 2), asks
 * its controller for pages of friends and draws each reply as items in a scroll view, where the
 * user ticks friends before sending an invite. Requests go out through Controller.OnHandleEvent,
 * and replies come back through the handlers registered in Start, chiefly
 * ReceiveGME3_InviteFriene, which runs IEShowFriend as a coroutine. isCreateItem holds off new
 * requests while a page is drawing, isLoadNextPage lets FixedUpdate fetch the next page at the end
 * of the list, and Update debounces search typing by 400 ms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameProtocol.GME;
using Model.Helper;
using Model.Interface;
using Model;
using DG.Tweening;
using Model.Object;


using System.Collections.Generic;





using GameProtocol;
using System.Diagnostics;
using View;
using Controller;




namespace View{
	public class InviteFriendPlayGameViewScript : ViewScript {
		
		public UISprite spr_Bg;
		public UISprite Loading;
		public GameObject background;
		public GameObject obj_ChooseType;
		public GameObject bgHide;
		public UIScrollView ScrollView;
		public UIScrollView ScrollViewOnline;
		public UIScrollView ScrollViewAllFriend;
		public UIScrollView ScrollViewCommunication;
		public GameObject prf_Friend;
		public UISlider slider;
		public UIInput InputFriend;
		public UILabel lbl_State;
		public UILabel lbl_SelectAll;
		public UIDragScrollView DragScroll;
		public UISprite button_SelectAll;
		public UISprite button_invite;

		/// <summary>
		/// Local y of the next item to place. It drops by 95 per item, so a new page continues
		/// below the previous one, and opening, switching lists and starting a search reset it to
		/// 95.
		/// </summary>
		private float YPox = 95;

		/// <summary>
		/// Page size: requests ask for num_get more entries from their start, and IEShowFriend
		/// draws at most ten entries of a reply.
		/// </summary>
		private int num_get = 10;
		private bool resetting; 
		/// <summary>
		/// True while the type chooser is closed. OpenChoose clears it, and CloseChoose restores it
		/// when the close animation ends, so repeated taps cannot start a second popup.
		/// </summary>
		private bool isSpam = true;
		private bool isOpenFriend = true;
		/// <summary>
		/// isClickChose allows opening the chooser and is set once a page has finished drawing.
		/// isCreateItem is false while a request or page draw is under way, which holds back
		/// SendGME3 and the debounced search.
		/// </summary>
		private bool isClickChose = false,isCreateItem = true;
		/// <summary>
		/// Set once a page has been drawn, and cleared just before asking for the next one, so
		/// FixedUpdate requests one page per reply.
		/// </summary>
		private bool isLoadNextPage = false;
		private Stopwatch stopwatch = new Stopwatch();
		private bool isSelectAll = false;
	
		/// <summary>
		/// Sent with search requests; Open sets it to 0.
		/// </summary>
		private int state;

		/// <summary>
		/// Selects the active list: 0 pairs ScrollViewOnline with lstUserOnline, 1 the all-friend
		/// pair, 2 the communication pair. It must be set before a reply arrives, so that
		/// IEShowFriend files the new items in the matching list.
		/// </summary>
		private int _TypeSelect;
		private IEnumerator ienu;
		private IEnumeratorS ienus1;

		/// <summary>
		/// Each list holds the Select child of each item drawn from a reply, in draw order, so a
		/// position here is the index sent to the controller.
		/// </summary>
		List<GameObject> lstUserOnline = new List<GameObject>();
		List<GameObject> lstUserAll = new List<GameObject>();
		List<GameObject> lstUserComunication = new List<GameObject>();

		/// <summary>
		/// Guards the resetting flag shared by DestroyItemFriend and the IEShowFriend coroutines.
		/// </summary>
		private readonly object ThreadLock = new object();

		public delegate int GetPlayerPosition();
		public GetPlayerPosition GetPlayerPositionFunction;
		/// <summary>
		/// Sent with the invite request by InviteClick.
		/// </summary>
		public int pos;

		void Start(){
			this.Controller = new InviteFriendPlayGameController();
			this.Controller.StartController(this);

			RegisterUpdater(new UIUpdateEvent(ReceiveGME3_InviteFriene));

			RegisterUpdater(new UIUpdateEvent(UpdateButtonSelectAll));
			RegisterUpdater(new UIUpdateEvent(UpdateStateSelect));

			RegisterUpdater (new UIUpdateEvent (ShowNotifyInviteSuccses));

			RegisterUpdater(new UIUpdateEvent(UpdateButtonInvite));

			UIEventListener.Get(button_SelectAll.gameObject).onClick += SelectAllClick;
			UIEventListener.Get(button_invite.gameObject).onClick += InviteClick;
		}
		/// <summary>
		/// Stopwatch time of the latest search-box change; together with hasPressed it drives the
		/// debounce in Update.
		/// </summary>
		private long pressTime;
		private bool hasPressed = false;
		void Update(){
			long t = stopwatch.ElapsedMilliseconds;
			// Runs the search once the input has been quiet for at least 400 ms and no page is
			// drawing. For example, changes at 1000 and 1200 ms trigger one search at or after
			// 1600 ms. While a page draws, hasPressed stays set, so the search only waits.
			if(hasPressed && t - pressTime >= 400 && isCreateItem)
			{
				SearchWhenOnchange ();
				
				pressTime = t;
				hasPressed = false;
			}
			
		}
		void FixedUpdate()
		{
			// FixedUpdate also runs the base class Update every fixed step.
			base.Update ();
			// Fetches the next page when the view holds at most 50 items, its scrollbar is at the
			// end (value 1), the previous page has finished drawing and the search box is empty,
			// so search results are never paged.
			if (ScrollView.transform.childCount <= 50 && ScrollView.verticalScrollBar.value == 1 && isLoadNextPage && InputFriend.value.Equals (String.Empty)) {
					GetNextPage();
			}
		
		}

		public void Open() {
			lbl_State.text =LangHelper.GetText ("poker_invite_communication");
			// The stopwatch feeds the search debounce and runs only while the panel is open.
			stopwatch.Start ();
			state = 0;
			YPox = 95;
			ScrollViewCommunication.gameObject.SetActive (true);
			ScrollView = ScrollViewCommunication;
			DragScroll.gameObject.SetActive (true);
			DragScroll.scrollView = ScrollViewCommunication;
		
			transform.GetComponent<UIPanel> ().alpha = 1;

			// The first page of type 2 is requested only after the popup animation finishes. The
			// invite button stays faded and untappable until an update with isactive true arrives.
			Model.Helper.DialogHelper.PopupEffect (background, new Vector3 (1, 1, 1),false, ()=>{
				SendGME3(2);
				Dictionary<string,object> param =  new Dictionary<string, object>();
				param.Add("isactive",false);
				UpdateButtonInvite(param);
			}, 0.3f);

		
		}
		public void Close() {
			// The item cleanup runs when the shrink animation completes, while ClearData and
			// stopping the stopwatch happen right away.
			Model.Helper.DialogHelper.PopupEffect (background, new Vector3 (0, 0, 0), true, () => {
				transform.GetComponent<UIPanel>().alpha = 0;

				DestroyItemFriend(ScrollViewAllFriend);
				DestroyItemFriend(ScrollViewCommunication);
				DestroyItemFriend(ScrollViewOnline);


				// The lists are cleared along with the items, so selection indexes start from zero
				// on the next open.
				lstUserAll.Clear();
				lstUserComunication.Clear();
				lstUserOnline.Clear();
				InputFriend.value = string.Empty;

				lbl_SelectAll.text = LangHelper.GetText ("inbox_selectall");
				button_SelectAll.transform.GetChild (0).gameObject.SetActive (false);
			}, 0.3f);


			Controller.OnHandleEvent ("ClearData");

			stopwatch.Stop ();
		}
		private void SendGME3(int type){

			// Ignored while a page is pending or drawing. start is the number of items already
			// held for the type and numget is start plus num_get, so with 20 items held the
			// request carries start 20 and numget 30.
			if (isCreateItem) {
				isCreateItem = false;
				isClickChose = false;
				
				Dictionary<string,object> param = new Dictionary<string, object>();
				_TypeSelect = type;
			
				int start = 0;
				if(type == 0){
					start = lstUserOnline.Count;
				}else if (type == 1){
					start = lstUserAll.Count;
				}else{
					start = lstUserComunication.Count;
				}

				param.Add ("type",type);
				param.Add ("start",start); 
				param.Add ("numget",start + num_get);
				Controller.OnHandleEvent ("CallGME3",param);
			}
			
		}
		private void GetNextPage(){
			// Cleared first, so FixedUpdate cannot request the same page again before IEShowFriend
			// raises it back.
			isLoadNextPage = false;
			Dictionary<string,object> param = new Dictionary<string, object>();
			// Paging follows the item count of the active scroll view: 10 items give start 10 and
			// numget 20.
			param.Add("start",ScrollView.transform.childCount);
			param.Add("numget",ScrollView.transform.childCount + num_get);
			Controller.OnHandleEvent("GetNextPage",param);
		}

		// show chon 3 loai ban be hoac  dong
		public void  OpenChoose () {
			Model.Helper.SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			// Opens only when the chooser is closed and a page has finished drawing.
			if(isSpam && isClickChose){
				bgHide.SetActive(true);
				isSpam = false;
				Model.Helper.DialogHelper.PopupEffect (obj_ChooseType, new Vector3 (1, 1, 1),false, null, 0.3f);
			}
		}
		public void CloseChoose() {
			if(!isSpam){
			Model.Helper.DialogHelper.PopupEffect (obj_ChooseType, new Vector3 (0, 0, 0),true, () => {
					isSpam = true;
					bgHide.SetActive (false);
				}, 0.3f);
			
			}
		}
		
		private void ReceiveGME3_InviteFriene(Dictionary<string,object> param) {
			// The reply must hold an array under friend. An empty array draws nothing but allows
			// requests and the chooser again.
			GME3_Response.PlayerInfo []Friend = (GME3_Response.PlayerInfo [])param ["friend"];

			OnIEnumeratorEnd end = new OnIEnumeratorEnd();

			// The coroutine runs through RunViewScript, wrapped with an end marker that
			// IEShowFriend signals through end.OnEnd when it finishes.
			ienu = IEShowFriend (Friend, end);
			
			IEnumeratorS ienus = new IEnumeratorS(ienu, end );
			RunViewScript(ienus, false);
		}
		// hien thong tin user
		IEnumerator IEShowFriend(GME3_Response.PlayerInfo []Friend,OnIEnumeratorEnd end){
			if(!isdestroyed){
				if (isOpenFriend) {
					isCreateItem=false;
					isLoadNextPage = false;
				
					lock (ThreadLock) {
						// While a list is being cleared, waits in 0.1 s steps, and gives up
						// drawing if the scroll view is empty at that point.
						while (resetting) {
							yield return new WaitForSeconds (0.1f);
							if (ScrollView.transform.childCount < 1) {
								yield break;
							}
						}
					}
					Loading.gameObject.SetActive (false);
					
					int length = Friend.Length;
					int temp = 0;
					// At most ten entries of the reply are drawn, whatever its length.
					if (length > 10) {
						temp = 10;
					} else {
						temp = length;
					}
					if (temp > 0) {
						for (int i=0; i<temp; i++) {
							if (isOpenFriend) {
								if (isdestroyed) {
									break;
								}
								GameObject friend = (GameObject)Instantiate (prf_Friend, Vector3.zero, Quaternion.identity);
								friend.transform.parent = ScrollView.transform;
								// Items stack downward 95 units apart starting at YPox: with YPox
								// 95 they land at 95, 0, -95 and so on.
								friend.transform.localPosition = new Vector3 (0, YPox - i * 95, 0);
								friend.transform.localScale = Vector3.one;
								friend.GetComponent<InforUserInvite> ().UpdateInfoUser (Friend [i].Username, Friend [i].CashGold, Friend [i].CashSilver, Friend [i].DisplayName, Friend [i].State);
							

							
								// The Select child is stored in the list for the current type, so
								// ClickSelectUser can find it by reference.
								if (_TypeSelect == 0) {
									lstUserOnline.Add (friend.transform.FindChild ("Select").gameObject);
								} else if (_TypeSelect == 1) {
									lstUserAll.Add (friend.transform.FindChild ("Select").gameObject);
								} else if (_TypeSelect == 2) {
									lstUserComunication.Add (friend.transform.FindChild ("Select").gameObject);
								}
								UIEventListener.Get (friend.transform.FindChild ("Select").gameObject).onClick += ClickSelectUser;
								friend.transform.localScale = Vector3.zero;
								Tween _tween =friend.transform.DOScale (Vector3.one, 0.3f).SetEase(Ease.OutBack);
								// When this is the only child of the view, the view is re-pivoted
								// and reset after the grow tween, so the list starts at the top.
								if (ScrollView.transform.childCount == 1) {
									_tween.OnComplete (() => {
										ScrollView.contentPivot = UIWidget.Pivot.TopLeft;
										ScrollView.ResetPosition ();
									});
								}

								// After the last item, requests are allowed again and YPox moves
								// one slot below it: ten items starting at 95 end at -760, which
								// leaves YPox at -855.
								if (i == temp - 1) {
									isCreateItem= true;
									isClickChose = true;
								
									YPox = friend.transform.localPosition.y - 95;
								}
							
							} else {
								isCreateItem=true;
							}
						}
						// New items arrive unticked, so the select-all control is reset.
						lbl_SelectAll.text =LangHelper.GetText("inbox_selectall") ;
						button_SelectAll.transform.GetChild(0).gameObject.SetActive(false);
						isSelectAll = false;
						} else {
						isCreateItem=true;
						isClickChose = true;
						}
				
				} else {
					isCreateItem=true;
					isClickChose = true;
				}
			
				// The next-page flag and the end signal are raised one frame after drawing, so
				// FixedUpdate cannot fetch again until this page is in place.
				yield return null;
				isLoadNextPage = true;
				end.OnEnd(this);
			}
		}

		// ham xu lý sử kiên click user chon
		private void ClickSelectUser(GameObject sender) {
			int index = -1;
			bool isSelect = false;
			#region  kiem tra sender select cua user
			// Finds the sender in the active list and toggles its Sprite child; unticking also
			// drops isSelectAll. index stays -1 when the sender is not in the active list.
			if (_TypeSelect == 0) {
				for (int i = 0; i < lstUserOnline.Count; i++) {
					if (sender == lstUserOnline [i].gameObject) {
						index = i;
						if (sender.transform.FindChild ("Sprite").gameObject.activeInHierarchy) {
							isSelectAll = false;
							sender.transform.FindChild ("Sprite").gameObject.SetActive (false);
							isSelect = false;
						} else {
							isSelect = true;
							sender.transform.FindChild ("Sprite").gameObject.SetActive (true);
						}
					}
				}
			} else if (_TypeSelect == 1) {
				for (int i = 0; i < lstUserAll.Count; i++) {
					if (sender == lstUserAll [i].gameObject) {
						index = i;
						if (sender.transform.FindChild ("Sprite").gameObject.activeInHierarchy) {
							isSelectAll = false;
							sender.transform.FindChild ("Sprite").gameObject.SetActive (false);
							isSelect = false;
						} else {
							isSelect = true;
							sender.transform.FindChild ("Sprite").gameObject.SetActive (true);
						}
					}
				}
			} else if (_TypeSelect == 2) {
				for (int i = 0; i < lstUserComunication.Count; i++) {
					if (sender == lstUserComunication [i].gameObject) {
						index = i;
						if (sender.transform.FindChild ("Sprite").gameObject.activeInHierarchy) {
							isSelectAll = false;
							sender.transform.FindChild ("Sprite").gameObject.SetActive (false);
							isSelect = false;
						} else {
							isSelect = true;
							sender.transform.FindChild ("Sprite").gameObject.SetActive (true);
						}
					}
				}
			}
			#endregion

			// The controller gets the new tick state and the item's position in the active list.
			Dictionary<string,object> param = new Dictionary<string, object>();
			param.Add ("select",isSelect);
			param.Add ("index",index);
			Controller.OnHandleEvent ("UpdateUserSelect",param);
		}

		/// <summary>
		/// Toggles the tick like ClickSelectUser, but does not notify the controller.
		/// </summary>
		private void ShowSelectUser(List<GameObject> lstUser,GameObject sender){
			for (int i = 0; i < lstUser.Count; i++) {
				if (sender == lstUser [i].gameObject) {

					if (sender.transform.FindChild ("Sprite").gameObject.activeInHierarchy) {
						isSelectAll = false;
						sender.transform.FindChild ("Sprite").gameObject.SetActive (false);
					} else {
						sender.transform.FindChild ("Sprite").gameObject.SetActive (true);
					}
				}
			}
		}


		private void UpdateButtonSelectAll(Dictionary<string,object> param){
			int countUser = (int)param ["countUser"];

			// A countUser equal to the number of items in the active view means every item is
			// ticked, so the button switches to its unselect-all state.
			if(countUser == ScrollView.transform.childCount){
				isSelectAll = true;
				lbl_SelectAll.text = LangHelper.GetText("inbox_unselectall");
				button_SelectAll.transform.GetChild(0).gameObject.SetActive(true);
			
			}else{
			
				lbl_SelectAll.text = LangHelper.GetText("inbox_selectall");
				button_SelectAll.transform.GetChild(0).gameObject.SetActive(false);
				isSelectAll = false;
			}

		}


		private void SelectAllClick(GameObject sender){
			// Does nothing on an empty list. Unselecting sends numUser 0, and selecting sends the
			// current item count.
			if(ScrollView.transform.childCount > 0){
				
				Dictionary<string,object> param = new Dictionary<string, object>();
				if(isSelectAll){
					lbl_SelectAll.text = LangHelper.GetText("inbox_selectall");
					button_SelectAll.transform.GetChild(0).gameObject.SetActive(false);
					param.Add("numUser",0); // cap nhat scroll view chon loai o tren trang thai  user dc chon la 0
					Controller.OnHandleEvent("ClickUnSelectAll",param);
				
				}else{
					lbl_SelectAll.text = LangHelper.GetText("inbox_unselectall");
					button_SelectAll.transform.GetChild(0).gameObject.SetActive(true);
					param.Add("numUser",ScrollView.transform.childCount);
					Controller.OnHandleEvent("ClickSelectAll",param);
				}
				
				
				
				// The flag flips after the request, so it matches the state just shown on the
				// button.
				isSelectAll = !isSelectAll;
			}
		}

		private void UpdateStateSelect(Dictionary<string,object> param){
			bool isSelect = (bool)param ["isSelect"];

			// Ticks or unticks the items of the active type only.
			if(_TypeSelect == 0){
				for(int i=0;i<lstUserOnline.Count;i++){
					lstUserOnline[i].transform.FindChild("Sprite").gameObject.SetActive(isSelect);
				}
			}else if(_TypeSelect == 1){
				for(int i=0;i<lstUserAll.Count;i++){
					lstUserAll[i].transform.FindChild("Sprite").gameObject.SetActive(isSelect);
				}
			}else if(_TypeSelect == 2){
				for(int i=0;i<lstUserComunication.Count;i++){
					lstUserComunication[i].transform.FindChild("Sprite").gameObject.SetActive(isSelect);
				}
			}
		}

		private void DestroyItemFriend(UIScrollView scroll){
			// resetting is raised while items are destroyed, so IEShowFriend, which polls it,
			// holds back.
			lock(ThreadLock){
				resetting = true;
			}
			scroll.ResetPosition ();
			// Unity destroys objects at the end of the frame, so childCount does not shrink inside
			// this loop and every child is reached.
			for(int i=0;i<scroll.transform.childCount;i++){
				DestroyObject(scroll.transform.GetChild(i).gameObject);
			}
			lock (ThreadLock) {
				scroll.contentPivot = UIWidget.Pivot.TopLeft;
				scroll.ResetPosition ();
				resetting = false;
			}
		}

		public void SearchFrienOnChangeInput()
		{
			
			// Only changes made while the input is focused count. Each change pushes pressTime
			// forward, which restarts the 400 ms wait in Update.
			if (InputFriend.isSelected) {
				
				
				long t = stopwatch.ElapsedMilliseconds;
				
				if(!hasPressed)
					hasPressed = true;
				
				pressTime = t;
				
			}
		}
		private void SearchWhenOnchange(){
			// Skipped while a page is drawing. Non-empty text asks the controller for matching
			// friends and empty text for the full list, both from start 0. The active list is then
			// cleared, so the reply draws into an empty view from YPox 95.
			if (isCreateItem) {
				
				isCreateItem = false;
				YPox = 95;

				Dictionary<string,object> param1 = new Dictionary<string, object>();
				param1.Add("isactive",false);
				UpdateButtonInvite(param1);

				if (InputFriend.value!=string.Empty) {
					
					string str = InputFriend.value;

					Dictionary<string,object> param = new Dictionary<string, object>();
					param.Add("str",str);
					param.Add("state",state);
					param.Add("start", 0);
					param.Add("numget", num_get);
					Controller.OnHandleEvent("Click_SearchFriend",param);

					if (_TypeSelect == 0) {
					
						DestroyItemFriend (ScrollViewOnline);
						lstUserOnline.Clear ();
					} else if (_TypeSelect == 1) {
						DestroyItemFriend (ScrollViewAllFriend);
						lstUserAll.Clear ();
					} else if (_TypeSelect == 2) {
						DestroyItemFriend (ScrollViewCommunication);
						lstUserComunication.Clear ();
					}
					
				} else {

					Dictionary<string,object> param = new Dictionary<string, object>();
					param.Add("state",state);
					param.Add("start",0);
					param.Add("numget",num_get);
					Controller.OnHandleEvent("Click_SearchAll",param);

					if (_TypeSelect == 0) {
					
						DestroyItemFriend (ScrollViewOnline);
						lstUserOnline.Clear ();
					} else if (_TypeSelect == 1) {
						DestroyItemFriend (ScrollViewAllFriend);
						lstUserAll.Clear ();
					} else if (_TypeSelect == 2) {
						DestroyItemFriend (ScrollViewCommunication);
						lstUserComunication.Clear ();
					}
				}

			}
		
		}


		/// <summary>
		/// Switches to list type 0, clears its items and requests the first page directly, without
		/// the isCreateItem check in SendGME3. _TypeSelect is set before the reply arrives, so the
		/// items go into lstUserOnline.
		/// </summary>
		public void OnlineClick() {
			CloseChoose ();
			YPox = 95;
			lbl_State.text =LangHelper.GetText ("lobby_onlineFriend");
			InputFriend.value = string.Empty;

			ScrollViewOnline.gameObject.SetActive (true);
			ScrollViewAllFriend.gameObject.SetActive (false);
			ScrollViewCommunication.gameObject.SetActive (false);
			ScrollView = ScrollViewOnline;
			DragScroll.gameObject.SetActive (true);
			DragScroll.scrollView = ScrollViewOnline;
	
			ScrollViewOnline.ResetPosition ();
		
			DestroyItemFriend (ScrollViewOnline);
			lstUserOnline.Clear ();


			Dictionary<string,object> param = new Dictionary<string, object>();
			param.Add("type",0);
			_TypeSelect = 0;
			param.Add ("start",0);
			param.Add ("numget",num_get);
			Controller.OnHandleEvent ("CallGME3",param);

			Dictionary<string,object> param1 = new Dictionary<string, object>();
			param1.Add("isactive",false);
			UpdateButtonInvite(param1);

		}
		/// <summary>
		/// Same steps as OnlineClick, for type 1.
		/// </summary>
		public void AllFriendClick() {
			CloseChoose ();
			YPox = 95;
			lbl_State.text = LangHelper.GetText ("lobby_allFriend");
			InputFriend.value = string.Empty;

			ScrollViewOnline.gameObject.SetActive (false);
			ScrollViewAllFriend.gameObject.SetActive (true);
			ScrollViewCommunication.gameObject.SetActive (false);
			ScrollView = ScrollViewAllFriend;
			DragScroll.gameObject.SetActive (true);
			DragScroll.scrollView = 	ScrollViewAllFriend;

			ScrollViewAllFriend.ResetPosition ();

			DestroyItemFriend (ScrollViewAllFriend);
			lstUserAll.Clear ();

			Dictionary<string,object> param = new Dictionary<string, object>();
			param.Add("type",1);
			_TypeSelect = 1;
			param.Add ("start",0);
			param.Add ("numget",num_get);
			Controller.OnHandleEvent ("CallGME3",param);

			Dictionary<string,object> param1 = new Dictionary<string, object>();
			param1.Add("isactive",false);
			UpdateButtonInvite(param1);
		}
		/// <summary>
		/// Same steps as OnlineClick, for type 2.
		/// </summary>
		public void CommunicationClick() {
			CloseChoose ();
			YPox = 95;
			lbl_State.text = LangHelper.GetText ("poker_invite_communication");
			InputFriend.value = string.Empty;

			ScrollViewOnline.gameObject.SetActive (false);
			ScrollViewAllFriend.gameObject.SetActive (false);
			ScrollViewCommunication.gameObject.SetActive (true);
			ScrollView = ScrollViewCommunication;
			DragScroll.gameObject.SetActive (true);
			DragScroll.scrollView = 	ScrollViewCommunication;

			ScrollViewCommunication.ResetPosition ();

			DestroyItemFriend (ScrollViewCommunication);
			lstUserComunication.Clear ();


			Dictionary<string,object> param = new Dictionary<string, object>();
			param.Add("type",2);
			_TypeSelect = 2;
			param.Add ("start",0);
			param.Add ("numget",num_get);
			Controller.OnHandleEvent ("CallGME3",param);

			Dictionary<string,object> param1 = new Dictionary<string, object>();
			param1.Add("isactive",false);
			UpdateButtonInvite(param1);
		}

		private void UpdateButtonInvite(Dictionary<string,object> param){
			bool isActive = (bool)param["isactive"];
			
			// Disabling the collider blocks taps, and the sprite is faded to 0.3 alpha to show
			// this.
			button_invite.GetComponent<BoxCollider>().enabled = isActive;
			if(isActive){
				button_invite.GetComponent<UISprite>().alpha = 1;
			}else{
				button_invite.GetComponent<UISprite>().alpha = 0.3f;
			}
		}

		/// <summary>
		/// Draws ten items with fixed sample values into the active scroll view and moves YPox
		/// below the tenth item. The items are added to no selection list and get no click handler;
		/// the slider is refreshed afterwards.
		/// </summary>
		IEnumerator IEShowFriend() {
			if(!isdestroyed){
				if (isOpenFriend) {
					isCreateItem=false;
					isLoadNextPage = false;
					
					lock (ThreadLock) {
						while (resetting) {
							yield return new WaitForSeconds (0.1f);
							if (ScrollView.transform.childCount < 1) {
								yield break;
							}
						}
					}
					Loading.gameObject.SetActive (false);
					
					for (int i=0; i<10; i++) {
						if (isOpenFriend) {
							if (isdestroyed) {
								break;
							}
							GameObject friend = (GameObject)Instantiate (prf_Friend, Vector3.zero, Quaternion.identity);
							friend.transform.parent = ScrollView.transform;
							friend.transform.localPosition = new Vector3 (0, YPox - i * 95, 0);
							friend.transform.localScale = Vector3.one;
							friend.GetComponent<InforUserInvite>().UpdateInfoUser("sampleplayer",1000,5000,"ádasdas",1);
							
							friend.transform.localScale = Vector3.zero;
							Tween _tween =friend.transform.DOScale (Vector3.one, 0.3f).SetEase(Ease.OutBack);
							
							if (i == 9) {
								isCreateItem= true;
								isClickChose = true;
								
								YPox = friend.transform.localPosition.y - 95;
							}
							
						} else {
							isCreateItem=true;
						}
					}
					slider.ForceUpdate();
					
				} else {
					isCreateItem=true;
					isClickChose = true;
				}
				
			}else{
				isCreateItem=true;
				isClickChose = true;

			}

			yield return null;
			isLoadNextPage = true;
		}
	
		/// <summary>
		/// Sends the invite with pos and closes the panel straight away.
		/// </summary>
		public void InviteClick(GameObject sender){
			Dictionary<string,object> param = new Dictionary<string, object>();
			param.Add("pos",pos);
			Controller.OnHandleEvent ("CallSendGME7",param);
			Close ();
		}

		private void ShowNotifyInviteSuccses(Dictionary<string,object> param){
			string msg = (string)param ["msg"];

		}
	}
}
