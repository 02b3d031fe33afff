/*
 * Runs the lobby screen of the game client. Handler methods are registered for server pushes, user
 * actions go to a LobbyController as named events, and three NGUI lists (game icons, blind-level
 * "server" buttons and tables) are rebuilt from the dictionaries the handlers receive. Most
 * handlers pair a coroutine with an OnIEnumeratorEnd, wrap both in an IEnumeratorS for
 * RunViewScript, and the coroutine calls end.OnEnd(this) when its work is done. Flags such as
 * ClickListGame, ClickServerGame, ClickPlayNow and resetting block repeat clicks and overlapping
 * rebuilds. Joining a table ends in EffectAndLoadScreen, which waits until is_ready_to_load is set
 * by a load-effect callback before it loads the game scene.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model;

using Model.Object;
using Model.Helper;
using GameProtocol.SBI;
using SimpleJSON;
using Controller;

using System.Threading;
using DG.Tweening;

namespace View
{

	/// <summary>
	/// Scene script for the lobby. Awake stores the component in the static Instance so that other
	/// scripts can reach it. The few and much lobbies share the table and server lists below, so
	/// only one of them is filled at a time.
	/// </summary>
	public class LobbyViewScript : SceneScript
	{
		/// <summary>
		/// Holds the coroutine built most recently. Each handler overwrites it just before wrapping
		/// it, so it is not a record of the coroutine that is running.
		/// </summary>
		private IEnumerator ienu;
		/// <summary>
		/// Used by the reconnect, loading and home overrides. Most other handlers declare a local
		/// of the same name, which hides this field.
		/// </summary>
		private IEnumeratorS ienus;
		public static LobbyViewScript Instance;
		public EffectMain_LobbyViewScript EffectMain;
		/// <summary>
		/// Y of the first table row in the few lobby. Rows step down by 68, so row 0 sits at 124,
		/// row 1 at 56 and row 2 at -12.
		/// </summary>
		private int oldPos = 124;
		/// <summary>
		/// True while the password popup is closed. Opening sets it false and closing sets it true
		/// again, so two opens or two closes in a row have no effect.
		/// </summary>
		private bool isSpamObjmk = true;
		/// <summary>
		/// Holds one entry per game in the last CMN3 list, in server order, with null for hidden
		/// games. The index of a clicked icon therefore matches the server list and is sent as
		/// "index".
		/// </summary>
		private List<GameObject> lstObjItemGame = new List<GameObject>();
		/// <summary>
		/// Server buttons in creation order. Click_ServerGame sends a button's position in this
		/// list as the selected index.
		/// </summary>
		private List<GameObject> lstObjServer = new List<GameObject>();
		/// <summary>
		/// In the few lobby each entry is the "background" child of a row, plus any transparent
		/// padding rows. In the much lobby each entry is the table object itself. The click
		/// handlers send an entry's position as the table index.
		/// </summary>
		private List<GameObject> lstObj_Table = new List<GameObject>();
		/// <summary>
		/// Only guards the reads and writes of resetting and resettingCate.
		/// </summary>
		private readonly object ThreadLock = new object ();

		[Header (" VARIABLES MAIN GAME")]
		public GameObject Container;
		/// <summary>
		/// Scroll view of the game icons. Start narrows its container and panel on 4:3 screens.
		/// </summary>
		public UIScrollView ScrollListGame;
		public GameObject prf_itemGame;
		public UIGrid GridListGame;
		/// <summary>
		/// Icon the user clicked last. EffectWhenClickGame shrinks it after the others.
		/// </summary>
		private GameObject objGame;

		[Header ("SANH GAME IT NGUOI")]
		public UILabel lbl_TitleGame_few;
		public GameObject obj_Lobby_itNguoi;
		public GameObject prf_table_few;
		public GameObject prf_server_few;
		public UIScrollView ScrollTable_few;
		public UIScrollView ScrollServer_few;
		public GameObject LoaddingLobby_few;
		public UISprite spr_Header;

		[Header ("SANH GAME NHIEU NGUOI")]
		public UILabel lbl_TitelGame_much;
		public GameObject prf_table_much;
		public GameObject prf_server_much;
		public UIScrollView ScrollTable_much;
		public UIScrollView ScrollServer_muchNomal;
		public UIScrollView ScrollServer_much43;
		public GameObject LoaddingLobby_much;
		public UISprite spr_Tutorial;
		public UISprite spr_Search;
		public UISprite scrollbar;
		/// <summary>
		/// Start sets this to ScrollServer_much43 or ScrollServer_muchNomal, depending on the
		/// aspect ratio.
		/// </summary>
		private UIScrollView ScrollServer_much;
		/// <summary>
		/// Layout cursor for the much-lobby table grid. x is the left column and y the current row;
		/// DestroyTable_much resets both.
		/// </summary>
		private int x = -310;
		private int y = 90;
		/// <summary>
		/// X of the first server button in the much lobby. It becomes -181 on 4:3 screens, and each
		/// later button is 184 further right.
		/// </summary>
		private int posx_much = -272;
		/// <summary>
		/// Sprite names swapped onto few-lobby server buttons to show which one is selected.
		/// </summary>
		private string sprServer = "btn_Server";
		private string sprServerPress = "btn_ServerPress";
		/// <summary>
		/// Highlight that is reparented under the selected much-lobby server button.
		/// </summary>
		public GameObject obj_select;


		[Header ("NHAP MAT KHAU")]
		public GameObject obj_NhapMK;
		public GameObject obj_PopupMK;
		public UIInput inputPassword;

		[Header ("Confrim Invite")]
		public GameObject bgHide;
		public GameObject bg_PopUp;
		public UILabel lbl_Content;
		public UISprite spr_Select;
		public UISprite button_cancel;
		public UISprite buttonOk;
		/// <summary>
		/// Invite details captured by ShowPopupConfirmInvite and read back by ClickOk and
		/// SendGME4CancelInvite.
		/// </summary>
		private string _tableId;
		private string _gameId;
		private string _userInvite;
		private int _posInvite;
		/// <summary>
		/// Set from the "lobbyType" value of the ViewLobbyType push.
		/// </summary>
		public int LobbyType;
		public int Level;

		[Header ("RECONNECT")]
		public ReconnectScript reconnect;
		public SimpleLoadingPopupScript loading;

		[Header ("Button Doi Thuong, Inbox de bat/tat")]
		public UISprite InboxButton;
		public UISprite ExchangeButton;
		public UISprite HeaderInboxButton;

		/// <summary>
		/// Column index, 0 to 2, of the next much-lobby table. It wraps to 0 after the third
		/// column.
		/// </summary>
		private int column = 0;
		/// <summary>
		/// True while the table or game-icon children are being destroyed. The creation coroutines
		/// wait on it.
		/// </summary>
		private bool resetting = false;
		/// <summary>
		/// Same as resetting, but for the server-button lists.
		/// </summary>
		private bool resettingCate = false;
		/// <summary>
		/// Arms the pull-to-refresh check in FixedUpdate. The first row's scale-in tween sets it
		/// true, and it is cleared when a refresh fires or a server is clicked.
		/// </summary>
		private bool isReloadLobby = false;
		public bool ClickListGame = false;
		public bool ClickServerGame = false;
		public bool isSearchTable = false;
		/// <summary>
		/// Resting scroll positions captured once a table list has settled. The pull distance is
		/// measured from them.
		/// </summary>
		public Vector3 targetPosition_few;
		public Vector3 targetPosition_much;

		/// <summary>
		/// Clip texture given to the game-list panel on 4:3 screens.
		/// </summary>
		public Texture2D txt;
		public int rd;

		private string usernameAddFriend;
		private string DisplayNameAddFriend;

		/// <summary>
		/// Polled by EffectAndLoadScreen, which does not load a scene until this is true.
		/// Load-effect callbacks set it.
		/// </summary>
		[HideInInspector]
		public bool
			is_ready_to_load = false;

		public LobbyViewScript ()
		{
		}

		private void Awake ()
		{
			// Default game id and name. JoinTableFew later reads "GameId" back from PlayerPrefs.
			PlayerPrefs.SetString ("GameId", "XOCDIA");
			PlayerPrefs.SetString ("GameName", "XÓC ĐĨA");

			// Instance is set before anything else here, so handlers and other scripts can reach
			// this object during start-up.
			Instance = this;
			// Each handler takes a Dictionary<string, object>, and its key names must match what
			// the controller puts in, because the values are cast directly.
			RegisterUpdater (ReceiveCMN3);
			RegisterUpdater (ReceiveCMN3ChangeLanguage);
			RegisterUpdater (UpdateCashInviteFriend);
			RegisterUpdater (ReceiveCMN3ChangeLanguageLobby);
			RegisterUpdater (ReceiveSBI0);
			RegisterUpdater (ViewLobbyType);
			RegisterUpdater (ReceiveSBI1);
			RegisterUpdater (ReceiveSBI0ChangeLanguage);
			RegisterUpdater (ReceiveGME6);
			RegisterUpdater (JoinTableFew);
			RegisterUpdater (LGIMinus1);
			RegisterUpdater (ShowPopupInputPassword);
			RegisterUpdater (ErrorPassword);
			RegisterUpdater (ShowPopupLockTable);
			RegisterUpdater (SetLanguageMoney);
			RegisterUpdater (ViewPopupGameIsDevelop);
			RegisterUpdater (EffectWhenClickGame);
			RegisterUpdater (PushGME7);
			RegisterUpdater (JoinGameSeachOK);
			RegisterUpdater (ShowPopUpInputPasswordSearch);
			RegisterUpdater (GetBlindsCreateTable);
			RegisterUpdater (UpdateACC1_Push);
			RegisterUpdater (LoadAtlasExChange);

			// Reconnect handling is registered before the controller starts, so the reconnect
			// overrides below can receive events from the start.
			RegisterReconnectUpdater ();

			// The controller is created last and given this view, so every handler is already
			// registered when it starts sending.
			Controller = new LobbyController ();
			Controller.StartController (this);
        }

        private void Start ()
        {
            // The APP_FUNCTION value is unboxed as bool, so a missing or non-bool value throws
            // here. When it is true the exchange and header inbox buttons show and the bottom
            // inbox hides; when false, the opposite.
            bool data = (bool)DataDispatchHelper.GetData(DataDispatchHelper.APP_FUNCTION);
            this.ExchangeButton.gameObject.SetActive(data);
            this.HeaderInboxButton.gameObject.SetActive(data);
            this.InboxButton.gameObject.SetActive(!data);
            SettingHelper.Sound.ChangeBackgroundSound(SettingHelper.Sound.SoundId.BackGround);
            ClientHelper.UserInfo.FROMLOGIN = false;
            // Wires the invite popup. The checkbox toggles the invite setting, OK joins the table,
            // and cancel sends GME4.
            UIEventListener.Get (spr_Select.gameObject).onClick += ClickSelectInvite;
            UIEventListener.Get (buttonOk.gameObject).onClick += ClickOk;
            UIEventListener.Get (button_cancel.gameObject).onClick += SendGME4CancelInvite;
            // Puts the few-lobby table scroll at its start before any rows exist.
            ScrollTable_few.ResetPosition ();

            // Starting values far off-screen. They are replaced when the first table tween
            // completes.
            targetPosition_few = new Vector3 (-2000, -2000, 0);
            targetPosition_much = new Vector3 (-2000, -2000, 0);

            isReloadLobby = false;


            // Width divided by height. For example, 1024x768 gives 1.3333..., which casts to
            // 1.3333334f and takes the 4:3 layout, while 1920x1080 gives 1.777... and takes the
            // other branch.
            decimal ratio = ((decimal)Screen.width / ((decimal)Screen.height / (decimal)1));
            if ((float)ratio == 1.3333334f) // IN iPad 4&3
            {
                ScrollServer_much43.gameObject.SetActive (true);
                ScrollServer_muchNomal.gameObject.SetActive (false);
                ScrollServer_much = ScrollServer_much43;
                // Narrows the game list for 4:3: a container width of 800 and a cell width of 280.
                Container.GetComponent<UIWidget> ().width = 800;
                ScrollListGame.GetComponent<UIPanel> ().UpdateAnchors ();
                ScrollListGame.GetComponent<UIPanel> ().clipTexture = txt;
                GridListGame.cellWidth = 280;
                posx_much = -181;
                ScrollServer_much.transform.parent.GetComponent<UISprite> ().width = 544;
                spr_Search.transform.localPosition = new Vector3 (330, 165, 0);
                x = -280;
                scrollbar.transform.localPosition = new Vector3 (415, -55, 0);
                // Changes the table prefab itself, not an instance, so every few-lobby row created
                // later gets font size 22 (26 in the else branch).
                prf_table_few.transform.FindChild ("blind").GetComponent<UILabel> ().fontSize = 22;
                prf_table_few.transform.FindChild ("cashin").GetComponent<UILabel> ().fontSize = 22;
                prf_table_few.transform.FindChild ("player").GetComponent<UILabel> ().fontSize = 22;
                prf_table_few.transform.FindChild ("ID").GetComponent<UILabel> ().fontSize = 22;
                // Other scripts read this flag to know the 4:3 layout is in use.
                CacheDataHelper.IS_IPAD_4_3 = true;
            }
            else
            {
                ScrollServer_much43.gameObject.SetActive (false);
                ScrollServer_muchNomal.gameObject.SetActive (true);
                ScrollServer_much = ScrollServer_muchNomal;
                prf_table_few.transform.FindChild ("blind").GetComponent<UILabel> ().fontSize = 26;
                prf_table_few.transform.FindChild ("cashin").GetComponent<UILabel> ().fontSize = 26;
                prf_table_few.transform.FindChild ("player").GetComponent<UILabel> ().fontSize = 26;
                prf_table_few.transform.FindChild ("ID").GetComponent<UILabel> ().fontSize = 26;
                CacheDataHelper.IS_IPAD_4_3 = false;
            }


            // The notification string is handed to CallNotifi, which runs as a coroutine on this
            // object.
            string strNotification = Game.Model.Invoker.Function.PushNotification.CheckNotificationClicked ();
            StartCoroutine (EffectMain_LobbyViewScript.Instance.CallNotifi (strNotification));

            // Re-enables Play Now on each lobby start. IEPlaynow re-enables it after a failed
            // attempt.
            ClickPlayNow = true;
        }

		/// <summary>
		/// Waits five seconds, then opens the retry popup with the same OK and cancel actions as
		/// PopupRetryConnect.
		/// </summary>
		private IEnumerator test2 ()
		{
			yield return new WaitForSeconds (5);
			PopupViewScript.GetInstance ().ShowFullPopup ("haha", RetryConfirm, RetryCancel, "ok_default", "reconnect_cancel_btn", -1, string.Empty, -1);
		}

        /// <summary>
        /// Starts the download of the exchange, mission and IAP atlases, whose bundle URLs come
        /// from param.
        /// </summary>
        void LoadAtlasExChange(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = IELoatAtlasExChange (param, end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}
		IEnumerator IELoatAtlasExChange(Dictionary<string, object> param, OnIEnumeratorEnd end)
		{
			if (!isdestroyed)
			{
				string urlExChange = (string)param ["urlAtlasExChange"];
				// Version 1 is passed, so a bundle already cached for this URL at version 1 is
				// reused instead of downloaded again.
				WWW www = WWW.LoadFromCacheOrDownload (urlExChange, 1);
				yield return www;
				// Each bundle gets its own try block, so a failed download or a bundle whose main
				// asset has no UIAtlas only logs. The matching GlobalVariable atlas is left as it
				// was, and the next bundle is still loaded.
				try
				{
					AssetBundle bundle = www.assetBundle;
					UnityEngine.Object[] objs = bundle.LoadAll ();
					UIAtlas atlas = null;
					// If the main asset is not a GameObject, the cast gives null and GetComponent
					// throws. The catch below handles it.
					atlas = (bundle.mainAsset as GameObject).GetComponent<UIAtlas> ();
					GlobalVariable.AtalsExchange = atlas;
				}
				catch (Exception e) {
					Debug.Log ("Exception urlExChange : " + e.Message);
				}

				string urlmission = (string)param ["urlAtlasMission"];
				WWW wwwmission = WWW.LoadFromCacheOrDownload (urlmission, 1);
				yield return wwwmission;
				try
				{
					AssetBundle bundlemission = wwwmission.assetBundle;
					UnityEngine.Object[] objsmission = bundlemission.LoadAll ();
					UIAtlas atlasmission = null;
					atlasmission = (bundlemission.mainAsset as GameObject).GetComponent<UIAtlas> ();
					GlobalVariable.AtalsMission = atlasmission;
				}
				catch (Exception e) {
					Debug.Log ("Exception bundlemission : " + e.Message);
				}

				string urliap = (string)param ["urlAtlasIAP"];
				WWW wwwiap = WWW.LoadFromCacheOrDownload (urliap, 1);
				yield return wwwiap;
				try
				{
					AssetBundle bundleiap = wwwiap.assetBundle;
					UnityEngine.Object[] objsiap = bundleiap.LoadAll ();
					UIAtlas atlasiap = null;
					atlasiap = (bundleiap.mainAsset as GameObject).GetComponent<UIAtlas> ();
					GlobalVariable.AtalsIAP = atlasiap;
				}
				catch (Exception e) {
					Debug.Log ("Exception bundleiap : " + e.Message);
				}

				yield return null;
			}
			// Unlike most coroutines here, this one calls OnEnd even when the script was already
			// destroyed.
			end.OnEnd (this);
		}

		/// <summary>
		/// str is a JSON array. Element 0 is a message and element 2 is itself a JSON string, whose
		/// element 0 is the action number. For example, if element 2 is ["2","XOCDIA","T1"], act is
		/// 2 and the client joins table T1.
		/// </summary>
		public void ViewActionNotification(string str)
		{
			var inete = JSON.Parse (str);
			string mes = (string)inete [0];
			string rawData = (string)inete [2];

			var data = JSON.Parse (rawData);
			// int.Parse throws if the action field is not numeric. Actions 0, 1 and 3, and any
			// number not listed, do nothing.
			int act = int.Parse ((string)data [0]);

			switch (act)
			{
			case 0:
				
				break;
			case 1:
				
				break;
			case 2: // Join Game
                {
                    string gameid = (string)data[1];
                    string tableId = (string)data[2];
                    // jtype 1 marks a join that comes from outside the table lists. JoinTableFew
                    // uses 0 and Play Now uses 2.
                    DataDispatchHelper.SetData("GameId", gameid);
                    DataDispatchHelper.SetData("TableId", tableId);
                    EffectMain_LobbyViewScript.Instance.CloseMainGame();
                    DataDispatchHelper.SetData("jtype", 1);

                    string urlToDownLoad = "asset_bundle";
                    // The callback starts EffectAndLoadScreen before it sets is_ready_to_load. The
                    // coroutine runs up to its first wait at once and sees false, but it rechecks
                    // every 0.5 seconds, so the load still happens.
                    StartCoroutine(EffectLoadSceneViewScript.Instance.OpenEffect(urlToDownLoad, delegate {
                        EffectMain_LobbyViewScript.Instance.CloseMainGame();
                        StartCoroutine(this.EffectAndLoadScreen(gameid));
                        is_ready_to_load = true;
                    }));        
                }
                break;
			case 3:
				break;
			case 4: // Add friend
                    // The username is stored for Click_OkAddFriend. The display name is only shown
                    // in the popup, wrapped in NGUI color markup.
                    usernameAddFriend = (string)data[1];
                    DisplayNameAddFriend = (string)data[2];
                    string add = LangHelper.GetText("profile_msgaddfriend") + " [e6cb7a]" + DisplayNameAddFriend + "[-]";
                    // Only OK has a callback. Cancel just closes the popup.
                    PopupViewScript.GetInstance ().ShowFullPopup (add, Click_OkAddFriend,null, "ok_default" ,"cancel_default",1,string.Empty,-1);
				break;
			case 5: //PromotionURL
				string messagePromotion = (string)data [1];
				PromotionWebViewScript.GetInstance().OpenPromotionWebView_Click(mes,messagePromotion);
				break;
			}
		}

		/// <summary>
		/// Accepts the friend request for the username stored by ViewActionNotification by sending
		/// SendFRI2.
		/// </summary>
		public void Click_OkAddFriend()
		{
			var data = new Dictionary<string, object> ();
			data.Add ("accept", true);
			data.Add ("username", usernameAddFriend);
			this.Controller.OnHandleEvent ("SendFRI2", data);
		}

		/// <summary>
		/// Pull-to-refresh for whichever lobby is visible and fully opaque. During a drag, the
		/// loading indicator shows once the content sits more than 80 units below its resting y. On
		/// release, a visible indicator makes it clear the tables, request SBI1 and disarm.
		/// </summary>
		private void FixedUpdate ()
		{
			if (EffectMain.Lobby_Few.activeInHierarchy && EffectMain.Lobby_Few.GetComponent<UIWidget> ().alpha == 1f)
			{
				// Threshold check. With targetPosition_few.y = 0, y = -81 gives -76 < -75, so it
				// triggers; y = -80 gives -75, which does not.
				if (ScrollTable_few.transform.localPosition.y + 5 < targetPosition_few.y - 75 && ScrollTable_few.isDragging && isReloadLobby)
				{
					LoaddingLobby_few.SetActive (true);
					ClickServerGame = false;
				}
				if (!ScrollTable_few.isPress && isReloadLobby)
				{
					// The refresh also fires when the content sits above its resting y on release,
					// as long as the indicator is already showing.
					if ((ScrollTable_few.transform.localPosition.y + 5 < targetPosition_few.y - 75 && LoaddingLobby_few.gameObject.activeInHierarchy) || ScrollTable_few.transform.localPosition.y > targetPosition_few.y && LoaddingLobby_few.gameObject.activeInHierarchy)
					{
						ScrollTable_few.isPress = true;
						DestroyTable_few ();
						// DestroyTable_few already clears lstObj_Table, so this line only repeats
						// that.
						lstObj_Table.Clear ();
						SendSBI1 ();
						ClickServerGame = false;
						isReloadLobby = false;
					}
				}
			}
			else if (EffectMain.Lobby_Much.activeInHierarchy && EffectMain.Lobby_Much.GetComponent<UIWidget> ().alpha == 1f)
			{
				if (ScrollTable_much.transform.localPosition.y + 5 < targetPosition_much.y - 75 && ScrollTable_much.isDragging && isReloadLobby)
				{
					LoaddingLobby_much.SetActive (true);
					ClickServerGame = false;
				}
				if (!ScrollTable_much.isPress && isReloadLobby)
				{
					if ((ScrollTable_much.transform.localPosition.y + 5 < targetPosition_much.y - 75 && LoaddingLobby_much.gameObject.activeInHierarchy) || ScrollTable_much.transform.localPosition.y > targetPosition_much.y && LoaddingLobby_much.gameObject.activeInHierarchy)
					{
						ScrollTable_much.isPress = true;
						DestroyTable_much ();
						SendSBI1 ();
						ClickServerGame = false;
						isReloadLobby = false;
					}
				}
			}
			// GetKey is true for as long as Escape is held, so the quit popup is requested on each
			// physics step during the hold.
			if (Input.GetKey (KeyCode.Escape))
			{
				PopupViewScript.GetInstance ().ShowFullPopup (LangHelper.GetText ("lobby_quitgame"), QuitGame, CancelQuit, "ok_default", "cancel_default", -1, string.Empty, -1);
			}
		}

		/// <summary>
		/// OK action of the quit popup.
		/// </summary>
		private void QuitGame ()
		{
			AppFunctionHelper.QuitApplication ();
		}

		/// <summary>
		/// Cancel action of the quit popup. It only lets the popup close.
		/// </summary>
		private void CancelQuit ()
		{
		}

		/// <summary>
		/// Requests the game list (CMN3) and then CMN2. ReconectSuccses uses this after a
		/// login-time reconnect.
		/// </summary>
		public void SendCMN3 ()
		{
			this.Controller.OnHandleEvent ("SendCMN3", null);
			this.Controller.OnHandleEvent ("SendCMN2", null);
		}

		public void SendSBI23 ()
		{
			this.Controller.OnHandleEvent ("SendSBI23", null);
		}

		public void SendCMN3WhenChangeLanguage ()
		{
			this.Controller.OnHandleEvent ("SendCMN3WhenChangeLanguage", null);
		}

		/// <summary>
		/// The "listGames" value must be a CMN3_Response.Game array. The list is rebuilt on a
		/// coroutine.
		/// </summary>
		void ReceiveCMN3 (Dictionary<string, object> param)
		{
			GameProtocol.CMN.CMN3_Response.Game[] ListGames = (GameProtocol.CMN.CMN3_Response.Game[])param ["listGames"];
			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = CallShowListGame (ListGames, end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		/// <summary>
		/// Rebuilds the game icons. It resets the scroll, removes the old icons, waits briefly,
		/// then places the grid by how many games are visible. It creates one hidden icon per
		/// visible game, and finally opens the lobby of the XOCDIA game if it is in the list.
		/// </summary>
		IEnumerator CallShowListGame (GameProtocol.CMN.CMN3_Response.Game[] ListGames, OnIEnumeratorEnd end)
		{
			if (!isdestroyed && GridListGame != null)
			{
				UIScrollView sv = GridListGame.GetComponentInParent<UIScrollView> ();
				if (sv == null)
					yield break;
				sv.ResetPosition ();
				// A grid with a single child has that child destroyed directly. Any other count
				// goes through DestroyListGame, which also clears lstObjItemGame and raises
				// resetting while it works.
				if (GridListGame.transform.childCount == 1)
				{
					DestroyObject (GridListGame.transform.GetChild (0).gameObject);
				}
				else
				{
					DestroyListGame ();
				}
				lock (ThreadLock)
				{
					while (resetting)
					{
						yield return new WaitForSeconds (.01f);
						if (GridListGame.transform.childCount < 1)
							yield break;
					}
				}
				// DestroyObject removes objects only at the end of the frame. This wait lets the
				// old icons go before Reposition lays out the new ones.
				yield return new WaitForSeconds (0.01f);

				int length = ListGames.Length;
				int isShow = 0;
				for (int i = 0; i < length; i++)
				{
					if (ListGames [i].IsShow)
					{
						isShow++;
					}
				}
				// With fewer than 4 visible games, scrolling is turned off and the grid is placed
				// by hand: 1 game at x 10, 2 at -100, and 3 at -225, or -340 on 4:3 screens. With
				// 4 or more, the scroll view handles the layout.
				if (isShow < 4)
				{
					GridListGame.transform.parent.GetComponent<UIScrollView> ().enabled = false;
					if (isShow == 1)
					{
						GridListGame.transform.localPosition = new Vector3 (10, -34, 0);
					}
					else if (isShow == 2)
					{
						GridListGame.transform.localPosition = new Vector3 (-100, -34, 0);
					}
					else if (isShow == 3)
					{
						decimal ratio = ((decimal)Screen.width / ((decimal)Screen.height / (decimal)1));
						if ((float)ratio == 1.3333334f)
						{
							GridListGame.transform.localPosition = new Vector3 (-340, -34, 0);
						}
						else
						{
							GridListGame.transform.localPosition = new Vector3 (-225, -34, 0);
						}
					}
				}
				int xocdiaIndex = -1;
				GameObject xocdiaObj = null;
				for (int i = 0; i < length; i++)
				{
					if (ListGames [i].IsShow)
					{
						GameObject obj_itemgame = (GameObject)Instantiate (prf_itemGame, Vector3.zero, Quaternion.identity);
						obj_itemgame.transform.parent = GridListGame.transform;
						obj_itemgame.transform.localScale = Vector3.one;
						obj_itemgame.transform.position = Vector3.zero;
						lstObjItemGame.Add (obj_itemgame);
						UIEventListener.Get (obj_itemgame).onClick += OnClick_ViewGame;
						obj_itemgame.GetComponentInChildren<UILabel> ().text = ListGames [i].GameName.ToUpper ();
						obj_itemgame.GetComponent<UISprite> ().GetComponent<UIButton> ().normalSprite = ListGames [i].GameId;
						GridListGame.Reposition ();
						// New icons end at scale zero. They stay invisible until ShowListGame
						// tweens them to full size.
						obj_itemgame.transform.localScale = Vector3.zero;
						obj_itemgame.gameObject.SetActive (ListGames [i].IsShow);
						// Clicks on the list are enabled once the last server entry is processed,
						// whether or not that game is visible.
						if (i == length - 1)
						{
							ClickListGame = true;
						}
						// The XOCDIA icon is opened automatically after the loop. By then
						// ClickListGame is already true, so OnClick_ViewGame accepts the call.
						if (ListGames [i].GameId == "XOCDIA")
						{
							xocdiaIndex = i;
							xocdiaObj = obj_itemgame;
						}
					}
					else
					{
						// A null keeps indexes in step with the server list. For example, with [A
						// hidden, B shown] the list is [null, B], and clicking B sends index 1.
						lstObjItemGame.Add (null);
						if (i == length - 1)
						{
							ClickListGame = true;
						}
					}
				}
				if (xocdiaIndex != -1)
				{
					OnClick_ViewGame (xocdiaObj);
				}
				end.OnEnd (this);
			}
			yield return null;
		}

		private void UpdateCashInviteFriend (Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = IEUpdateCashInviteFriend (param, end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}
		/// <summary>
		/// Stores the "CashInviteFriend" value, which must be a boxed long, in CacheDataHelper.
		/// </summary>
		IEnumerator IEUpdateCashInviteFriend(Dictionary<string, object> param,OnIEnumeratorEnd end)
		{
			if (!isdestroyed) {
				long CashInviteFriend = (long)param ["CashInviteFriend"];
				CacheDataHelper.CASHINVITEFRIEND = CashInviteFriend;
				yield return null;
				end.OnEnd (this);
			}
		}

		private void UpdateACC1_Push(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = IEUpdateACC1_Push (param, end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}
		/// <summary>
		/// Applies the pushed gold and silver balances only when "username" equals the logged-in
		/// user, then refreshes the footer.
		/// </summary>
		IEnumerator IEUpdateACC1_Push(Dictionary<string, object> param,OnIEnumeratorEnd end)
		{
			if (!isdestroyed) {
				long gold = (long)param ["gold_cash"];
				long silver = (long)param ["silver_cash"];
				if (param ["username"].Equals (ClientHelper.UserInfo.UNAME)) {
					ClientHelper.UserInfo.CASH_GOLD = gold;
					ClientHelper.UserInfo.CASH_SILVER = silver;
					FooterViewScript.Instance.UpdateMoneyUser (gold,silver);
				}
				yield return null;
				end.OnEnd (this);
			}
		}

		/// <summary>
		/// Builds icons for the first isShow games without checking IsShow, then opens the XOCDIA
		/// lobby if one of them has that id.
		/// </summary>
		IEnumerator CreateLstGame (GameProtocol.CMN.CMN3_Response.Game[] ListGames, int isShow)
		{
			if (!isdestroyed) {
				int xocdiaIndex = -1;
				GameObject xocdiaObj = null;
				for (int i = 0; i < isShow; i++) {
					GameObject obj_itemgame = (GameObject)Instantiate (prf_itemGame, Vector3.zero, Quaternion.identity);
					obj_itemgame.transform.parent = GridListGame.transform;
					obj_itemgame.transform.localScale = Vector3.one;
					obj_itemgame.transform.position = Vector3.zero;
					lstObjItemGame.Add (obj_itemgame);
					UIEventListener.Get (obj_itemgame).onClick += OnClick_ViewGame;
					obj_itemgame.GetComponentInChildren<UILabel> ().text = ListGames [i].GameName.ToUpper ();
					obj_itemgame.GetComponent<UISprite> ().GetComponent<UIButton> ().normalSprite = ListGames [i].GameId;
					GridListGame.Reposition ();
					obj_itemgame.transform.localScale = Vector3.zero;
					obj_itemgame.gameObject.SetActive (ListGames [0].IsShow);
					if (i == isShow - 1) {
						ClickListGame = true;
					}
					if (ListGames [i].GameId == "XOCDIA") {
						xocdiaIndex = i;
						xocdiaObj = obj_itemgame;
					}
				}
				if (xocdiaIndex != -1) {
					OnClick_ViewGame (xocdiaObj);
				}
			}
			yield return null;
		}

		void ReceiveCMN3ChangeLanguage (Dictionary<string, object> param)
		{
			GameProtocol.CMN.CMN3_Response.Game[] ListGames = (GameProtocol.CMN.CMN3_Response.Game[])param ["listGames"];

			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = CallShowListGameChangeLanguage (ListGames, end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		/// <summary>
		/// Relabels the existing icons without rebuilding them. j skips hidden games, so child i
		/// gets the name of the i-th visible game. For example, with [A shown, B hidden, C shown],
		/// child 0 gets A and child 1 gets C.
		/// </summary>
		IEnumerator CallShowListGameChangeLanguage (GameProtocol.CMN.CMN3_Response.Game[] ListGames, OnIEnumeratorEnd end)
		{
			if (!isdestroyed) {
				int j = 0;
				for (int i = 0; i < GridListGame.transform.childCount; i++) {
					while (j < ListGames.Length && !ListGames [j].IsShow) {
						j++;
					}
					GridListGame.transform.GetChild (i).GetComponentInChildren<UILabel> ().text = ListGames [j].GameName.ToUpper ();
					j++;
				}
				yield return null;
				end.OnEnd (this);
			}
		}

		void ReceiveCMN3ChangeLanguageLobby (Dictionary<string, object> param)
		{
			string GameName = (string)param ["GameName"];

			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = CallShowListGameChangeLanguageLobby (GameName, end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		/// <summary>
		/// In Vietnamese the localized room word comes before the game name; in other languages it
		/// comes after.
		/// </summary>
		IEnumerator CallShowListGameChangeLanguageLobby (string GameName, OnIEnumeratorEnd end)
		{
			if (!isdestroyed) {
				if (LangHelper.LANG.Equals ("vn")) {
					lbl_TitleGame_few.text = LangHelper.GetText ("lobby_room") + " " + GameName.ToUpper ();
				} else {
					lbl_TitleGame_few.text = GameName.ToUpper () + " " + LangHelper.GetText ("lobby_room");
				}
				yield return null;
				end.OnEnd (this);
			}
		}

		// Click vao 1 game de chuyen sang sanh game do
		public void OnClick_ViewGame (GameObject sender)
		{
			// ClickListGame is cleared on the first accepted click, so more clicks are ignored
			// until a response sets it again (ViewPopupGameIsDevelop or ShowListGame).
			SettingHelper.Sound.PlaySound (SettingHelper.Sound.SoundId.ButtonClick);
			if (ClickListGame)
			{
				ClientHelper.UserInfo.FROMLOGIN = false;
				EffectMain_LobbyViewScript.Instance.ShowBackgroundHide (1);
				objGame = sender;
				ClickListGame = false;
				lstObjServer.Clear ();
				// IndexOf returns -1 for an object that is not in the list. Hidden games hold null
				// entries, so visible icons keep their server index.
				int gameSelected = lstObjItemGame.IndexOf (sender);
				var data = new Dictionary<string, object> ();
				data.Add ("index", gameSelected);
				// Level 0 asks for the first blind level of the chosen game.
				data.Add ("level", 0);
				this.Controller.OnHandleEvent ("ClickGetLobbyGame", data);
			}
		}

		/// <summary>
		/// Shrinks the game icons and closes the main panel. The clicked icon shrinks last: its
		/// tween is chained after the tween of the final other icon.
		/// </summary>
		private void EffectWhenClickGame (Dictionary<string, object> param)
		{
			// With one icon or none there is nothing to chain: entry 0 shrinks, then the main
			// panel closes and the lists are cleared.
			if (lstObjItemGame.Count < 2)
			{
				Tween Tw00 = lstObjItemGame [0].transform.DOScale (Vector3.zero, 0.2f);
				Tw00.SetEase (Ease.InCirc);
				Tw00.OnComplete (() => {
					EffectMain.CloseMain ();
					lstObjItemGame.Clear ();
					lstObj_Table.Clear ();
				});
			}
			else
			{
				int count = 0;
				for (int i = 0; i < lstObjItemGame.Count; i++)
				{
					if (lstObjItemGame [i] != objGame)
					{
						count++;
						if (lstObjItemGame [i] != null)
						{
							Tween Tw00 = lstObjItemGame [i].transform.DOScale (Vector3.zero, 0.2f);
							Tw00.SetEase (Ease.InCirc);

							// count counts the entries that are not the clicked icon. For example,
							// with [A, B, C] and C clicked, B is the second such entry, which
							// equals Count - 1, so C shrinks when B's tween completes.
							if (count == lstObjItemGame.Count - 1)
							{
								Tw00.OnComplete (() => {
									Tween Tw01 = objGame.transform.DOScale (Vector3.zero, 0.2f);
									Tw01.SetEase (Ease.InCirc);
									Tw01.OnComplete (() => {
										EffectMain.CloseMain ();
										lstObjItemGame.Clear ();
										lstObj_Table.Clear ();
									});
								});
							}
						}
						else
						{
							Tween Tw01 = objGame.transform.DOScale (Vector3.zero, 0.2f);
							Tw01.SetEase (Ease.InCirc);
							Tw01.OnComplete (() => {
								EffectMain.CloseMain ();
								lstObjItemGame.Clear ();
								lstObj_Table.Clear ();
							});
						}
					}
				}
			}
		}

		/// <summary>
		/// Stores the lobby type and writes the game name into both lobby titles, using the same
		/// word order as CallShowListGameChangeLanguageLobby.
		/// </summary>
		private void ViewLobbyType (Dictionary<string, object> param)
		{
			LobbyType = (int)param ["lobbyType"];
			if (LangHelper.LANG.Equals ("vn"))
			{
				lbl_TitleGame_few.text = LangHelper.GetText ("lobby_room") + " " + param ["GameName"].ToString ().ToUpper ();
				lbl_TitelGame_much.text = LangHelper.GetText ("lobby_room") + " " + param ["GameName"].ToString ().ToUpper ();
			}
			else
			{
				lbl_TitleGame_few.text = param ["GameName"].ToString ().ToUpper () + " " + LangHelper.GetText ("lobby_room");
				lbl_TitelGame_much.text = param ["GameName"].ToString ().ToUpper () + " " + LangHelper.GetText ("lobby_room");
			}
		}

		/// <summary>
		/// No lobby opens for this game, so list clicks are enabled again after the alert.
		/// </summary>
		private void ViewPopupGameIsDevelop (Dictionary<string, object> param)
		{
			PopupViewScript.GetInstance ().ShowAlertPopup (LangHelper.GetText ("gamedevelop"), null,"ok_default", -1);
			ClickListGame = true;
		}

		/// <summary>
		/// Builds four fixed game icons with staggered scale-in tweens. The scroll resets when the
		/// first tween completes.
		/// </summary>
		public IEnumerator test ()
		{
			GridListGame.GetComponentInParent<UIScrollView> ().ResetPosition ();
			if (GridListGame.transform.childCount > 0)
				DestroyObject (GridListGame.transform.GetChild (0).gameObject);
			yield return new WaitForSeconds (0.1f);
			for (int i = 0; i < 4; i++)
			{
				GameObject obj_itemgame = (GameObject)Instantiate (prf_itemGame, Vector3.zero, Quaternion.identity);
				obj_itemgame.transform.parent = GridListGame.transform;
				obj_itemgame.transform.localScale = Vector3.one;
				obj_itemgame.transform.position = Vector3.zero;
				lstObjItemGame.Add (obj_itemgame);
				if (i == 0)
				{
					obj_itemgame.GetComponent<UISprite> ().GetComponent<UIButton> ().normalSprite = "logo_MauBinh";
				}
				else if (i == 1)
				{
					obj_itemgame.GetComponent<UISprite> ().GetComponent<UIButton> ().normalSprite = "logo_TLMN";
				}
				else if (i == 2)
				{
					obj_itemgame.GetComponent<UISprite> ().GetComponent<UIButton> ().normalSprite = "logo_Poker";
				}
				else if (i == 3)
				{
					obj_itemgame.GetComponent<UISprite> ().GetComponent<UIButton> ().normalSprite = "logo_XocDia";
				}
				if (i == 3)
				{
					ClickListGame = true;
				}
				UIEventListener.Get (obj_itemgame).onClick += OnClick_ViewGame;
				GridListGame.Reposition ();
				obj_itemgame.transform.localScale = Vector3.zero;
				Tween Twn01 = obj_itemgame.transform.DOScale (Vector3.one, 0.3f);
				Twn01.SetEase (Ease.OutBack);
				yield return new WaitForSeconds (0.02f);
				if (i == 0)
				{
					Twn01.OnComplete (() => { GridListGame.GetComponentInParent<UIScrollView> ().ResetPosition (); });
				}
			}
			yield return null;
		}

		/// <summary>
		/// Scales each icon up 0.02 seconds after the one before. Only when the last tween
		/// completes are list clicks enabled and the scroll reset.
		/// </summary>
		public IEnumerator ShowListGame ()
		{
			for (int i = 0; i < lstObjItemGame.Count; i++)
			{
				Tween Twn01 = lstObjItemGame [i].transform.DOScale (Vector3.one, 0.3f);
				Twn01.SetEase (Ease.OutBack);
				if (i == lstObjItemGame.Count - 1)
				{
					Twn01.OnComplete (() => {
						ClickListGame = true;
						GridListGame.GetComponentInParent<UIScrollView> ().ResetPosition ();
					});
				}
				yield return new WaitForSeconds (.02f);
			}
		}

		/// <summary>
		/// The list is cleared before the loop. Because DestroyObject takes effect at the end of
		/// the frame, childCount stays fixed during the loop and every child is reached.
		/// </summary>
		public void DestroyListGame ()
		{
			lock (ThreadLock)
			{
				resetting = true;
			}
			lstObjItemGame.Clear ();
			GridListGame.GetComponentInParent<UIScrollView> ().ResetPosition ();
			for (int i = 0; i < GridListGame.transform.childCount; i++)
			{
				DestroyObject (GridListGame.transform.GetChild (i).gameObject);
			}
			lock (ThreadLock)
			{
				resetting = false;
			}
		}

		/// <summary>
		/// Send SBI0.
		/// </summary>
		public	void SendSBI0 ()
		{
			// Asks the controller for the blind levels (SBI0), which arrive in ReceiveSBI0.
			this.Controller.OnHandleEvent ("SendSBI0", null);
		}

		/// <summary>
		/// Send SBI1.
		/// </summary>
		public	void SendSBI1 ()
		{
			// Asks the controller for the tables (SBI1), which arrive in ReceiveSBI1.
			this.Controller.OnHandleEvent ("SendSBI1", null);
		}

		/// <summary>
		/// After asking for relabelled blind levels, it also redraws the footer balances in the new
		/// language.
		/// </summary>
		public	void SendSBI0WhenChangeLanguage ()
		{
			this.Controller.OnHandleEvent ("SendSBI0WhenChangeLanguage", null);
			FooterViewScript.Instance.UpdateMoneyUser (ClientHelper.UserInfo.CASH_GOLD, ClientHelper.UserInfo.CASH_SILVER);
		}

		/// <summary>
		/// Reformats blind and cash-in with the table array, matched by position. Each few-lobby
		/// entry is a "background" object two levels below its row, so parent.parent is the row
		/// that holds the labels. Rows with no "blind" child there are skipped.
		/// </summary>
		private void SetLanguageMoney (Dictionary<string, object> param)
		{
			Table[] table = (Table[])param ["table"];
			if (lstObj_Table != null)
			{
				for (int i = 0; i < lstObj_Table.Count; i++)
				{
					if (lstObj_Table [i].transform.parent.transform.parent.transform.FindChild ("blind") != null)
					{
						lstObj_Table [i].transform.parent.transform.parent.transform.FindChild ("blind").GetComponent<UILabel> ().text = MoneyHelper.FormatRelativelyWithoutUnit (table [i].Blind);
						lstObj_Table [i].transform.parent.transform.parent.transform.FindChild ("cashin").GetComponent<UILabel> ().text = MoneyHelper.FormatRelativelyWithoutUnit (table [i].Cashin);
					}
				}
			}
		}

		// CLick vao tung server
		public void Click_ServerGame (GameObject sender)
		{
			// ClickServerGame is false only during this call and true again before it returns.
			// IECreateTable_* clear it again while they build the new tables.
			SettingHelper.Sound.PlaySound (SettingHelper.Sound.SoundId.ButtonClick);
			if (ClickServerGame)
			{
				isReloadLobby = false;
				InboxViewScript.Instance.CallShowBgHideSpam ();
				// FROMLOBBY_FEW chooses which lobby's loading indicator appears.
				if (ClientHelper.UserInfo.FROMLOBBY_FEW)
				{
					LoaddingLobby_few.SetActive (true);
				}
				else
				{
					LoaddingLobby_much.SetActive (true);
				}
				ClickServerGame = false;
				lstObj_Table.Clear ();
				int index = 0;
				for (int i = 0; i < lstObjServer.Count; i++)
				{
					if (lstObjServer [i] == sender)
					{
						// Few-lobby buttons are told apart from much-lobby ones by the name of
						// their parent. Only the few lobby swaps button sprites; the much lobby
						// moves obj_select instead.
						if (sender.transform.parent.name == ScrollServer_few.transform.name)
						{
							sender.GetComponent<UISprite> ().GetComponent<UIButton> ().normalSprite = sprServerPress;
						}
						// If sender is not in lstObjServer, index stays 0 and the first server is
						// requested.
						index = i;
					}
					else
					{
						if (sender.transform.parent.name == ScrollServer_few.transform.name)
						{
							lstObjServer [i].GetComponent<UISprite> ().GetComponent<UIButton> ().normalSprite = sprServer;
						}
					}
				}
				if (sender.transform.parent.name == ScrollServer_few.transform.name)
				{
					DestroyTable_few ();
				}
				else
				{
					TweenPos_ServerSelect (index);
					DestroyTable_much ();
				}
				var data = new Dictionary<string, object> ();
				data.Add ("index", index);
				this.Controller.OnHandleEvent ("Click_ServerGame", data);
				ClickServerGame = true;
			}
		}

		/// <summary>
		/// lobbyType 0 builds the few-lobby server buttons and 1 the much-lobby ones. "Level" is
		/// the index of the selected blind level.
		/// </summary>
		void ReceiveSBI0 (Dictionary<string, object> param)
		{
			GameProtocol.SBI.SBI0_V2_Response.BlindLevel[] BlindLevel = (GameProtocol.SBI.SBI0_V2_Response.BlindLevel[])param ["BlindLevel"];
			int lobbyType = (int)param ["lobbyType"];
			int Level = (int)param ["Level"];

			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			if (lobbyType == 0)
			{
				ienu = IECreateServer_Few (BlindLevel, Level, end);
			}
			else if (lobbyType == 1)
			{
				ienu = IECreateServer_Much (BlindLevel, Level, end);
			}
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		/// <summary>
		/// lobbyType chooses which lobby's tables are built. levelType is passed on for coloring
		/// and sprites.
		/// </summary>
		void ReceiveSBI1 (Dictionary<string, object> param)
		{
			Table[] Tables = (Table[])param ["Tables"];
			int lobbyType = (int)param ["lobbyType"];
			int levelType = (int)param ["levelType"];

			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			if (lobbyType == 0)
			{
				ienu = IECreateTable_few (Tables, levelType, end);
			}
			else if (lobbyType == 1)
			{
				ienu = IECreateTable_Much (Tables, levelType, end);
			}
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		void ReceiveSBI0ChangeLanguage (Dictionary<string, object> param)
		{
			GameProtocol.SBI.SBI0_V2_Response.BlindLevel[] BlindLevel = (GameProtocol.SBI.SBI0_V2_Response.BlindLevel[])param ["BlindLevel"];
			string GameName = (string)param ["GameName"];

			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = IEShowNameBlindLevel (BlindLevel, GameName, end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		/// <summary>
		/// Rewrites the few-lobby title and each server label by position, so BlindLevel needs at
		/// least as many entries as there are buttons.
		/// </summary>
		IEnumerator IEShowNameBlindLevel (GameProtocol.SBI.SBI0_V2_Response.BlindLevel[] BlindLevel, string GameName, OnIEnumeratorEnd end)
		{
			if (!isdestroyed)
			{
				if (LangHelper.LANG.Equals ("vn"))
				{
					lbl_TitleGame_few.text = LangHelper.GetText ("lobby_room") + " " + GameName.ToUpper ();
				}
				else
				{
					lbl_TitleGame_few.text = GameName.ToUpper () + " " + LangHelper.GetText ("lobby_room");
				}
				for (int i = 0; i < ScrollServer_few.transform.childCount; i++)
				{
					ScrollServer_few.transform.GetChild (i).GetComponentInChildren<UILabel> ().text = BlindLevel [i].Name;
				}
				yield return null;
				end.OnEnd (this);
			}
		}

		// Tạo table cho sảnh ít người
		public	IEnumerator IECreateTable_few (Table[] Table, int leveType, OnIEnumeratorEnd end)
		{
			// Clears the old rows and hides the loading indicator, waits, then creates one row per
			// table. Each row drops 68 units, is filled with the table's blind, seats, cash-in and
			// id, and scales in 0.02 seconds after the one before.
			if (!isdestroyed)
			{
				DestroyTable_few ();
				ClickServerGame = false;
				LoaddingLobby_few.gameObject.SetActive (false);
				yield return new WaitForSeconds (0.1f);
				lock (ThreadLock)
				{
					while (resetting)
					{
						yield return new WaitForSeconds (.01f);
						if (ScrollTable_few.transform.childCount < 1)
							yield break;
					}
				}
				// The table type is saved in PlayerPrefs as "TableType".
				PlayerPrefs.SetInt ("TableType", leveType);
				int length = Table.Length;
				float newPosY = 0;
				for (int i = 0; i < length; i++)
				{
					// The prefab's background is set 4 wider than the header before each copy, so
					// the new rows match the header width.
					prf_table_few.transform.FindChild ("widget").transform.FindChild ("background").GetComponent<UISprite> ().width = spr_Header.width + 4;
					GameObject obj_table = (GameObject)Instantiate (prf_table_few, Vector3.zero, Quaternion.identity);
					obj_table.transform.parent = ScrollTable_few.transform;
					obj_table.transform.localScale = Vector3.one;
					obj_table.transform.localPosition = new Vector3 (0, oldPos - i * 68, 0);
					// levelType 1 shows all four labels in yellow.
					if (leveType == 1)
					{
						obj_table.transform.FindChild ("blind").GetComponent<UILabel> ().color = Color.yellow;
						obj_table.transform.FindChild ("cashin").GetComponent<UILabel> ().color = Color.yellow;
						obj_table.transform.FindChild ("player").GetComponent<UILabel> ().color = Color.yellow;
						obj_table.transform.FindChild ("ID").GetComponent<UILabel> ().color = Color.yellow;
					}
					obj_table.transform.FindChild ("blind").GetComponent<UILabel> ().text = MoneyHelper.FormatRelativelyWithoutUnit (Table [i].Blind);
					// Seats show as joined/maximum, for example 3/9.
					obj_table.transform.FindChild ("player").GetComponent<UILabel> ().text = Table [i].Jslot + "/" + Table [i].Mslot;
					obj_table.transform.FindChild ("cashin").GetComponent<UILabel> ().text = MoneyHelper.FormatRelativelyWithoutUnit (Table [i].Cashin);
					obj_table.transform.FindChild ("ID").GetComponent<UILabel> ().text = Table [i].TableId;
					// Icons: a password, locked or not, shows the password icon. A locked table
					// without a password shows the lock icon. An open table without a password
					// shows neither.
					if (Table [i].IsLock)
					{
						if (Table [i].TablePassword != string.Empty)
						{
							obj_table.transform.FindChild ("password").GetComponent<UISprite> ().gameObject.SetActive (true);
						}
						else
						{
							obj_table.transform.FindChild ("Lock").GetComponent<UISprite> ().gameObject.SetActive (true);
						}
					}
					else
					{
						if (Table [i].TablePassword != string.Empty)
						{
							obj_table.transform.FindChild ("password").GetComponent<UISprite> ().gameObject.SetActive (true);
						}
					}
					lstObj_Table.Add (obj_table.transform.FindChild ("widget").transform.FindChild ("background").gameObject);
					UIEventListener.Get (obj_table.transform.FindChild ("widget").transform.FindChild ("background").gameObject).onClick += Click_Table_Few;
					ScrollTable_few.ResetPosition ();
					obj_table.transform.localScale = Vector3.zero;
					// NGUI TweenAlpha.Begin(object, duration, alpha) with duration 0 sets the
					// alpha at once. Even rows get 0.05 and odd rows 1, which gives the list its
					// stripes.
					if (i % 2 == 0)
					{
						TweenAlpha.Begin (obj_table.transform.FindChild ("widget").gameObject, 0, 0.05f);
					}
					else
					{
						TweenAlpha.Begin (obj_table.transform.FindChild ("widget").gameObject, 0f, 1f);
					}
					Tween Tw01 = obj_table.transform.DOScale (Vector3.one, 0.3f);
					Tw01.SetEase (Ease.OutBack);
					yield return new WaitForSeconds (0.02f);
					// The completion handler is attached after the 0.02-second wait, while the
					// 0.3-second tween is still running. When it fires, it records the resting
					// scroll position and arms the pull-to-refresh.
					if (i == 0)
					{
						Tw01.OnComplete (() => {
							ScrollTable_few.ResetPosition ();
							targetPosition_few = ScrollTable_few.transform.localPosition;
							isReloadLobby = true;
						});
					}
					if (i == length - 1)
					{
						newPosY = obj_table.transform.localPosition.y;
					}
				}
				ClickServerGame = true;
				// With fewer than 5 tables, three transparent rows from obj_Lobby_itNguoi are
				// added. They start at the last row's y, so with 2 tables they sit at 56, -12 and
				// -80. With none, newPosY stays 0.
				if (length < 5)
				{
					for (int i = 0; i < 3; i++)
					{
						GameObject obj_table = (GameObject)Instantiate (obj_Lobby_itNguoi, Vector3.zero, Quaternion.identity);
						obj_table.transform.parent = ScrollTable_few.transform;
						obj_table.transform.localScale = Vector3.one;
						obj_table.transform.localPosition = new Vector3 (0, newPosY - i * 68, 0);
						lstObj_Table.Add (obj_table);
						obj_table.GetComponent<UISprite> ().alpha = 0;
					}
				}
				end.OnEnd (this);
			}
		}

		/// <summary>
		/// Click vao 1 bàn bàn chơi (Sảnh ít người).
		/// </summary>
		/// <param name="sender">Sender.</param>
		public void Click_Table_Few (GameObject sender)
		{
			// isSearchTable is cleared, so a password typed after this click goes out as
			// JoinTable, not JoinTableSearch.
			SettingHelper.Sound.PlaySound (SettingHelper.Sound.SoundId.ButtonClick);
			isSearchTable = false;
			int index = 0;
			// The search has no break, so the last matching entry is used. An object not in the
			// list gives index 0.
			for (int i = 0; i < lstObj_Table.Count; i++)
			{
				if (sender == lstObj_Table [i])
				{
					index = i;
				}
			}
			InboxViewScript.Instance.CallShowBgHideSpam ();
			var data = new Dictionary<string, object> ();
			data.Add ("index", index);
			this.Controller.OnHandleEvent ("ClickJoinTable_Few", data);
		}

		/// <summary>
		/// Shows the password popup with a grow effect, unless it is already open.
		/// </summary>
		private void Click_ShowPopupPassword ()
		{
			if (isSpamObjmk)
			{
                Debug.LogError("Click_ShowPopupPassword");
				isSpamObjmk = false;
                obj_NhapMK.SetActive(true);
                DialogHelper.PopupEffect (obj_PopupMK, Vector3.one, false, null);
			}
		}

		/// <summary>
		/// Clears the typed password and also ends any search join. The overlay hides only after
		/// the shrink effect finishes.
		/// </summary>
		public void Click_ClosePopupPassword ()
		{
			if (!isSpamObjmk)
			{
				isSpamObjmk = true;
				inputPassword.value = string.Empty;
				DialogHelper.PopupEffect (obj_PopupMK, Vector3.zero, true,
					delegate {
						obj_NhapMK.SetActive (false);
					});
				isSearchTable = false;
			}
		}

		public void Click_OkJoinTable ()
		{
			// An empty password shows an alert instead of sending anything.
			if (inputPassword.value != string.Empty)
			{
				var data = new Dictionary<string, object> ();
				data.Add ("password", inputPassword.value);
				if (!isSearchTable)
				{
				this.Controller.OnHandleEvent ("JoinTable", data);
				}
				else
				{
					this.Controller.OnHandleEvent ("JoinTableSearch", data);
				}
			}
			else
			{
				PopupViewScript.GetInstance ().ShowAlertPopup (LangHelper.GetText ("home_reg_nopass"), null,"ok_default", 1);
			}
		}

		/// <summary>
		/// Nhận được message khi nhấn vào bàn có password.
		/// </summary>
		/// <param name="param">Parameter.</param>
		void ShowPopupInputPassword (Dictionary<string, object> param)
		{
            // The controller sends this when a clicked table needs a password.
            Debug.LogError("SHOW POPUP");
            Click_ShowPopupPassword ();
		}

		void ErrorPassword (Dictionary<string, object> param)
		{
			PopupViewScript.GetInstance ().ShowAlertPopup (LangHelper.GetText ("lobby_errorpassword"), null,"ok_default", 1);
		}

		void ShowPopupLockTable (Dictionary<string, object> param)
		{
			PopupViewScript.GetInstance ().ShowAlertPopup (LangHelper.GetText ("table_lock"), null,"ok_default", 1);
		}

		/// <summary>
		/// Nhận message gme3 join table trả về message.
		/// </summary>
		private void JoinTableFew (Dictionary<string, object> param)
		{
			// Stores the join details for the game scene: the game id from PlayerPrefs, the table
			// id from the response, jtype 0 and position -1. The scene load then starts from the
			// load-effect callback.
			EffectMain_LobbyViewScript.Instance.CloseMainGame ();
			DataDispatchHelper.SetData ("GameId", PlayerPrefs.GetString ("GameId"));
			DataDispatchHelper.SetData ("TableId", (string)param ["TableId"]);
			DataDispatchHelper.SetData ("jtype", 0);
			DataDispatchHelper.SetData ("position", -1);
			string game_Id = (string)DataDispatchHelper.GetData ("GameId"); 
			string urlToDownLoad = "load_assetbundle";
			StartCoroutine (EffectLoadSceneViewScript.Instance.OpenEffect (urlToDownLoad, delegate
				{
					EffectMain_LobbyViewScript.Instance.CloseMainGame ();
					StartCoroutine (EffectAndLoadScreen (game_Id));
					is_ready_to_load = true;
				}));
		}

		// Load scene cho từng game
		public IEnumerator _LoadLevelUnActiveation (string game_id)
		{
			// Only "XOCDIA" loads a game scene here. Any other id goes to ToHomeConfirm, and that
			// includes the "HomeScene" passed by LGIMinus1Popup.
			Debug.Log ("_LoadLevelUnActiveation " + game_id);
			switch (game_id)
			{
			case "XOCDIA":
			    LoadLevelUnActivation("XocDia");
			    break;
			default:
				ToHomeConfirm ();
				break;
			}
			yield break;
		}

		public IEnumerator EffectAndLoadScreen(string gameid)
		{
            // Checks every 0.5 seconds until a load-effect callback sets is_ready_to_load, then
            // waits 0.5 seconds more before stopping the music and loading the scene.
            while (!is_ready_to_load)
            {
                Debug.LogError("NOT READY");
                yield return new WaitForSeconds(.5f);
            }
            yield return new WaitForSeconds (.5f);
			SettingHelper.Sound.StopBackgroundSound ();
			StartCoroutine (_LoadLevelUnActiveation (gameid));
			CacheDataHelper.ISRECONNECT = false;
		}

		/// <summary>
		/// Waits 0.4 seconds, then loads the named scene if this script still exists.
		/// </summary>
		private IEnumerator WaittingAndLoadLevel (string name)
		{
			if (!isdestroyed)
			{
				yield return new WaitForSeconds (.4f);
				LoadLevel (name);
			}
		}


		// tạo list service cho sảnh ít người
		public	IEnumerator IECreateServer_Few (GameProtocol.SBI.SBI0_V2_Response.BlindLevel[] BlindLevel, int Level, OnIEnumeratorEnd end)
		{
			// Builds the vertical few-lobby server list. Buttons sit 85 apart (i = 0 at 120, 1 at
			// 35, 2 at -50), are stretched to the scroll view's width with 2-unit insets, and
			// scale in one by one.
			if (!isdestroyed)
			{
				DestroyServer_few ();
				yield return new WaitForSeconds (0.1f);
				lock (ThreadLock)
				{
					while (resettingCate)
					{
						yield return new WaitForSeconds (.01f);
						if (ScrollServer_few.transform.childCount < 1)
							yield break;
					}
				}
				int length = BlindLevel.Length;
				for (int i = 0; i < length; i++)
				{
					GameObject obj_server = (GameObject)Instantiate (prf_server_few, Vector3.zero, Quaternion.identity);
					obj_server.transform.parent = ScrollServer_few.transform;
					obj_server.transform.localScale = Vector3.one;
					obj_server.transform.localPosition = new Vector3 (-4, 120 - i * 85, 0);
					UILabel lb = obj_server.GetComponentInChildren<UILabel> ();
					// A copy without a label stays in the scroll but is neither added to
					// lstObjServer nor wired for clicks.
					if (lb == null)
					{
						continue;
					}
					lb.text = BlindLevel [i].Name;
					// LevelType 0 uses a silver icon named by position, for example
					// "money_silver_2" for i = 2. Any other type uses the gold icon and a yellow
					// label.
					if (BlindLevel [i].LevelType == 0)
					{
						obj_server.transform.FindChild ("Sprite").GetComponentInChildren<UISprite> ().spriteName = "money_silver_" + i.ToString();
					}
					else
					{
						obj_server.transform.FindChild ("Label").GetComponent<UILabel> ().color = Color.yellow;
						obj_server.transform.FindChild ("Sprite").GetComponentInChildren<UISprite> ().spriteName = "money_gold";
					}
					obj_server.GetComponent<UISprite> ().leftAnchor.target = ScrollServer_few.transform;
					obj_server.GetComponent<UISprite> ().leftAnchor.absolute = 2;
					obj_server.GetComponent<UISprite> ().rightAnchor.target = ScrollServer_few.transform;
					obj_server.GetComponent<UISprite> ().rightAnchor.absolute = 2;
					// The server at index Level starts with the pressed sprite to show it is
					// selected.
					if (i == Level)
					{
						obj_server.GetComponent<UISprite> ().GetComponent<UIButton> ().normalSprite = sprServerPress; 
					}
					lstObjServer.Add (obj_server);
					UIEventListener.Get (obj_server.gameObject).onClick += Click_ServerGame;
					ScrollServer_few.ResetPosition ();
					obj_server.transform.localScale = Vector3.zero;
					Tween Tw01 = obj_server.transform.DOScale (Vector3.one, 0.3f);
					Tw01.SetEase (Ease.OutBack);
					yield return new WaitForSeconds (0.02f);
					if (i == 0)
					{
						Tw01.OnComplete (() => { ScrollServer_few.ResetPosition (); });
					}
				}
			ClickServerGame = true;
			end.OnEnd (this);
			}
		}

		// xóa bàn
		public void DestroyTable_few ()
		{
			// resetting is raised only while the rows are being destroyed, so a creation coroutine
			// that is waiting on it does not build at the same moment.
			lock (ThreadLock)
			{
				resetting = true;
			}
			lstObj_Table.Clear ();
			ScrollTable_few.ResetPosition ();
			for (int i = 0; i < ScrollTable_few.transform.childCount; i++)
			{
				DestroyObject (ScrollTable_few.transform.GetChild (i).gameObject);
			}
			lock (ThreadLock)
			{
				resetting = false;
			}
		}

		// xóa server
		public void DestroyServer_few ()
		{
			// Same teardown as DestroyTable_few, but for the few-lobby server buttons, guarded by
			// resettingCate.
			lock (ThreadLock)
			{
				resettingCate = true;
			}
			lstObjServer.Clear ();
			ScrollServer_few.ResetPosition ();
			for (int i = 0; i < ScrollServer_few.transform.childCount; i++)
			{
				DestroyObject (ScrollServer_few.transform.GetChild (i).gameObject);
			}
			lock (ThreadLock)
			{
				resettingCate = false;
			}
		}

		// tạo server cho sảnh nhiều người
		public	IEnumerator IECreateServer_Much (GameProtocol.SBI.SBI0_V2_Response.BlindLevel[] BlindLevel, int Level, OnIEnumeratorEnd end)
		{
			// Builds the horizontal much-lobby server row. Buttons are 184 apart starting at
			// posx_much: -272, -88, 96 normally, or -181, 3, 187 on 4:3 screens.
			if (!isdestroyed)
			{
				DestroyServer_much ();
				yield return new WaitForSeconds (0.1f);
				lock (ThreadLock)
				{
					while (resettingCate)
					{
						yield return new WaitForSeconds (.01f);
						if (ScrollServer_much.transform.childCount < 1)
							yield break;
					}
				}
				int length = BlindLevel.Length;
			decimal ratio = ((decimal)Screen.width / ((decimal)Screen.height / (decimal)1));
			if ((float)ratio == 1.3333334f)
			{
				posx_much = -181;
			}
				for (int i = 0; i < length; i++)
				{
					GameObject obj_server = (GameObject)Instantiate (prf_server_much, Vector3.zero, Quaternion.identity);
					obj_server.transform.parent = ScrollServer_much.transform;
					obj_server.transform.localScale = Vector3.one;
					obj_server.transform.localPosition = new Vector3 (posx_much + i * 184, 0, 0);
					obj_server.transform.localScale = Vector3.zero;
					obj_server.GetComponentInChildren<UILabel> ().text = BlindLevel [i].Name;
					if (BlindLevel [i].LevelType == 0)
					{
						obj_server.transform.FindChild ("Sprite").GetComponentInChildren<UISprite> ().spriteName = "money_silver_" + i.ToString();
					}
					else
					{
						obj_server.transform.FindChild ("Label").GetComponent<UILabel> ().color = Color.yellow;
						obj_server.transform.FindChild ("Sprite").GetComponentInChildren<UISprite> ().spriteName = "money_gold";
					}
					lstObjServer.Add (obj_server);
					UIEventListener.Get (obj_server.gameObject).onClick += Click_ServerGame;
					Tween Tw01 = obj_server.transform.DOScale (Vector3.one, 0.3f);
					Tw01.SetEase (Ease.OutBack);
					// The pivot keeps the selected level in view. Below level 3 the scroll is
					// pinned to the left after the first button. From level 3 up it is pinned to
					// the right after the last one.
					if (Level < 3)
					{
						if (i == 0)
						{
							yield return new WaitForSeconds (0.1f);
							ScrollServer_much.contentPivot = UIWidget.Pivot.TopLeft;
							ScrollServer_much.ResetPosition ();
						}
					}
					else if (Level >= 3)
					{
						if (i == length - 1)
						{
							yield return new WaitForSeconds (.1f);
							ScrollServer_much.contentPivot = UIWidget.Pivot.TopRight;
							ScrollServer_much.ResetPosition ();
						}
					}
					yield return new WaitForSeconds (0.02f);
					// Once every button exists, the highlight moves to the selected level.
					if (i == length - 1)
					{
						TweenPos_ServerSelect (Level);
					}
				}
			ClickServerGame = true;
			end.OnEnd (this);
			}
		}

		/// <summary>
		/// obj_select is reparented under the lv-th button and its local position tweened to zero,
		/// so it slides from its old place onto that button. GetChild throws if lv is not less than
		/// the child count.
		/// </summary>
		private void TweenPos_ServerSelect (int lv)
		{
			obj_select.SetActive (true);
			obj_select.transform.parent = ScrollServer_much.transform.GetChild (lv).transform;
			obj_select.transform.localScale = Vector3.one;
				obj_select.transform.DOLocalMove (Vector3.zero, 0.2f);
		}

		// tạo table cho sảnh nhiều người
		public	IEnumerator IECreateTable_Much (Table[] Table, int levelType, OnIEnumeratorEnd end)
		{
			// Lays out the much-lobby tables in a three-column grid 180 units per row, starting at
			// y 90. Columns are 312 apart, or 280 on 4:3 screens. Normally i = 0 is at (-310, 90),
			// i = 2 at (314, 90) and i = 3 at (-310, -90).
			if (!isdestroyed)
			{
				PlayerPrefs.SetInt ("TableType", levelType);
				lstObj_Table.Clear ();
				DestroyTable_much ();
				ClickServerGame = false;
				LoaddingLobby_much.SetActive (false);
				yield return new WaitForSeconds (0.1f);
				lock (ThreadLock)
				{
					while (resetting)
					{
						yield return new WaitForSeconds (.01f);
						if (ScrollTable_much.transform.childCount < 1)
							yield break;
					}
				}
				int length = Table.Length;
				for (int i = 0; i < length; i++)
				{
					GameObject obj_table = (GameObject)Instantiate (prf_table_much, Vector3.zero, Quaternion.identity);
					obj_table.transform.parent = ScrollTable_much.transform;
					obj_table.transform.localScale = Vector3.one;
					int posx = 312;
			decimal ratio = ((decimal)Screen.width / ((decimal)Screen.height / (decimal)1));
			if ((float)ratio == 1.3333334f)
			{
				posx = 280;
			}
					obj_table.transform.localPosition = new Vector3 (x + column * posx, y, 0);
					column++;
					if ((float)ratio == 1.3333334f)
					{
						if (column == 3)
						{
							column = 0;
							x = -280;
							y = y - 180;
						}
					}
					else
					{
						if (column == 3)
						{
							column = 0;
							x = -310;
							y = y - 180;
						}
					}
					obj_table.transform.FindChild ("blind").GetComponent<UILabel> ().text = MoneyHelper.FormatRelativelyWithoutUnit (Table [i].Blind);
					obj_table.transform.FindChild ("cashin").GetComponent<UILabel> ().text = LangHelper.GetText ("lobby_cashintable") + MoneyHelper.FormatRelativelyWithoutUnit (Table [i].Cashin);
					obj_table.transform.FindChild ("Player").GetComponent<UILabel> ().text = Table [i].Jslot.ToString ();
					// levelType 0 uses the plain table sprite and 1 the gold one.
					if (levelType == 0)
					{
						 obj_table.GetComponent<UISprite> ().GetComponent<UIButton> ().normalSprite = "table_2";
					}
					else if (levelType == 1)
					{
						obj_table.GetComponent<UISprite> ().GetComponent<UIButton> ().normalSprite = "table_2gold";
					}
					lstObj_Table.Add (obj_table);
					UIEventListener.Get (obj_table).onClick += Click_Table_Much;
					obj_table.transform.localScale = Vector3.zero;
					// Fades the table from its current alpha to 1 over 0.01 seconds while it
					// scales in.
					TweenAlpha.Begin (obj_table.gameObject, 0.01f, 1f);
					Tween Tw01 = obj_table.transform.DOScale (Vector3.one, 0.3f);
					Tw01.SetEase (Ease.OutBack);
					yield return new WaitForSeconds (0.02f);
					if (i == 0)
					{
						// As in the few lobby, the completion of the first table's tween records
						// the resting position and arms the pull-to-refresh. The pivot is also set
						// to top-left.
						Tw01.OnComplete (() => {
							ScrollTable_much.contentPivot = UIWidget.Pivot.TopLeft;
							ScrollTable_much.ResetPosition ();
							targetPosition_much = ScrollTable_much.transform.localPosition;
							isReloadLobby = true;
						});
					}
				}
			ClickServerGame = true;
			end.OnEnd (this);
			}
		}

		public void Click_Table_Much (GameObject sender)
		{
			// Unlike the few lobby, the load effect starts right away. Its callback sets
			// is_ready_to_load for the EffectAndLoadScreen that will run once the join is
			// answered.
			SettingHelper.Sound.PlaySound (SettingHelper.Sound.SoundId.ButtonClick);
			InboxViewScript.Instance.CallShowBgHideSpam ();
			int index = 0;
			for (int i = 0; i < lstObj_Table.Count; i++)
			{
				if (sender == lstObj_Table [i])
				{
					index = i;
				}
			}
			var data = new Dictionary<string, object> ();
			data.Add ("index", index);
			this.Controller.OnHandleEvent ("ClickJoinTable_Much", data);
			string urlToDownLoad = "load_asset_bundle";
			StartCoroutine (EffectLoadSceneViewScript.Instance.OpenEffect (urlToDownLoad, delegate
				{
					is_ready_to_load = true;
				}));
		}

		// xóa bàn
		public void DestroyTable_much ()
		{
			// Resets the grid cursor to column 0 and the first row for the current aspect ratio,
			// so the next build starts at the top left.
			lock (ThreadLock)
			{
				resetting = true;
			}
			decimal ratio = ((decimal)Screen.width / ((decimal)Screen.height / (decimal)1));
			if ((float)ratio == 1.3333334f)
			{
				column = 0;
				x = -280;
				y = 90;
			}
			else
			{
				column = 0;
				x = -310;
				y = 90;
			}
			lstObj_Table.Clear ();
			ScrollTable_much.ResetPosition ();
			// The resting position is taken again after the reset, so a pull check does not use
			// the old list's position.
			targetPosition_much = ScrollTable_much.transform.localPosition;
			for (int i = 0; i < ScrollTable_much.transform.childCount; i++)
			{
				DestroyObject (ScrollTable_much.transform.GetChild (i).gameObject);
			}
			lock (ThreadLock)
			{
				resetting = false;
			}
		}

		// xóa server
		public void DestroyServer_much ()
		{
			// obj_select is moved out from under the server buttons before they are destroyed. As
			// a child of a button, it would otherwise be destroyed along with it.
			lock (ThreadLock)
			{
				resettingCate = true;
			}
			obj_select.transform.parent = ScrollServer_muchNomal.transform.parent.transform;
			obj_select.transform.localScale = Vector3.one;
			obj_select.transform.localPosition = new Vector3 (-272, 0, 0);
			lstObjServer.Clear ();
			ScrollServer_much.ResetPosition ();
			for (int i = 0; i < ScrollServer_much.transform.childCount; i++)
			{
				DestroyObject (ScrollServer_much.transform.GetChild (i).gameObject);
			}
			lock (ThreadLock)
			{
				resettingCate = false;
			}
		}

		/// <summary>
		/// Shows an invite popup for a GME7 push on a coroutine.
		/// </summary>
		private void PushGME7 (Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = ShowPopupConfirmInvite (param, end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		private IEnumerator ShowPopupConfirmInvite (Dictionary<string, object> param, OnIEnumeratorEnd end)
		{
			// Nothing happens when the user has turned invites off with INVITE_PLAY.
			if (!isdestroyed && SettingHelper.Instance.INVITE_PLAY)
			{
				// Makes the OK button usable again for this invite.
				ClickJoinTable_Invite = true;
				_userInvite = (string)param ["username"];
				string msg = (string)param ["msg"];
				_tableId = (string)param ["tableid"];
				_gameId = (string)param ["gameId"];
				_posInvite = (int)param ["pos"];
				bgHide.gameObject.SetActive (true);
				DialogHelper.PopupEffect (bg_PopUp, Vector3.one, true, null);
				// msg is a format string. Its {0} is replaced by the table id in NGUI color
				// markup, so "Join {0}" becomes "Join [e6cb7a]T1[-]".
				string str = string.Format (msg, "[e6cb7a]" + _tableId + "[-]");
				lbl_Content.text = str;
				yield return null;
				end.OnEnd (this);
			}
		}

		public bool ClickJoinTable_Invite = true;

		/// <summary>
		/// A visible "Select" checkmark means invites are off. Clicking clears it and turns
		/// INVITE_PLAY on, or the other way round.
		/// </summary>
		private void ClickSelectInvite (GameObject sender)
		{
			if (sender.transform.FindChild ("Select").gameObject.activeInHierarchy)
			{
				SettingHelper.Instance.INVITE_PLAY = true;
				sender.transform.FindChild ("Select").gameObject.SetActive (false);
			}
			else
			{
				SettingHelper.Instance.INVITE_PLAY = false;
				sender.transform.FindChild ("Select").gameObject.SetActive (true);
			}
		}

		public void ClickOk (GameObject sender)
		{
			// The guard allows one join per invite. ShowPopupConfirmInvite arms it again.
			if (ClickJoinTable_Invite)
			{
				ClickJoinTable_Invite = false;
				ClickCanelInvite (null);
				string urlToDownLoad = "load_asset_bundle";
				// Once the effect is open, it marks the scene ready and joins with IEPlaynow using
				// error 0, jtype 1 and a null end, which IEPlaynow allows. The chosen game id goes
				// to the controller as CacheDataLoby.
				StartCoroutine (EffectLoadSceneViewScript.Instance.OpenEffect (urlToDownLoad, delegate
					{
						is_ready_to_load = true;
						EffectMain_LobbyViewScript.Instance.CloseMainGame ();
						StartCoroutine (IEPlaynow (0, _gameId, _tableId, string.Empty, 1, null));
						var data1 = new Dictionary<string, object> ();
						data1.Add ("GameId", _gameId);
						this.Controller.OnHandleEvent ("CacheDataLoby", data1);
					}));
			}
		}

		/// <summary>
		/// The overlay hides and the checkmark clears only after the shrink finishes.
		/// </summary>
		private void ClickCanelInvite (GameObject sender)
		{
			SettingHelper.Sound.PlaySound (SettingHelper.Sound.SoundId.ButtonClick);
			DialogHelper.PopupEffect (bg_PopUp.gameObject, Vector3.zero, true,
				delegate {
					bgHide.gameObject.SetActive (false);
					spr_Select.transform.FindChild ("Select").gameObject.SetActive (false);
				});
		}

		/// <summary>
		/// Declines the invite by sending GME4 with the inviter and table id.
		/// </summary>
		private void SendGME4CancelInvite (GameObject sender)
		{
			ClickCanelInvite (null);
			var data = new Dictionary<string, object> ();
			Debug.LogError ("USERNAME :  " + _userInvite + " , - " + _tableId);
			data.Add ("username", _userInvite);
			data.Add ("tableid", _tableId);
			// The checkmark is read here, before the close animation clears it, so the user's
			// choice is kept in INVITE_PLAY.
			if (spr_Select.transform.FindChild ("Select").gameObject.activeInHierarchy)
			{
				SettingHelper.Instance.INVITE_PLAY = false;
			}
			else
			{
				SettingHelper.Instance.INVITE_PLAY = true;
			}
			// This log line unboxes "Option" as int, so it throws if that value is missing or not
			// an int.
			Debug.LogError ("Option : " + (int)DataDispatchHelper.GetData ("Option"));
			this.Controller.OnHandleEvent ("SendGME4", data);
		}

		/// <summary>
		/// Waits 0.42 seconds, then loads the InGameTLMN scene.
		/// </summary>
		private IEnumerator waittingAndLoadScene ()
		{
			yield return new WaitForSeconds (0.42f);
			LoadScene ("InGameTLMN");
		}

		/// <summary>
		/// Loads a scene by name through the inherited LoadLevel.
		/// </summary>
		public void LoadScene (string level)
		{
			LoadLevel (level);
		}

		/// <summary>
		/// Cleared when Play Now is clicked. Only a failed GME6 reply or a new Start sets it again.
		/// </summary>
		public bool ClickPlayNow = true;

		/// <summary>
		/// Click button PLAY NOW.
		/// </summary>
		public void Click_PlayNow ()
		{
			if (ClickPlayNow)
			{
				ClickPlayNow = false;
				SettingHelper.Sound.PlaySound (SettingHelper.Sound.SoundId.ButtonClick);
				InboxViewScript.Instance.CallShowBgHideSpam ();
				DataDispatchHelper.SetData ("position",-1);
				// Sends GME6. The reply arrives in ReceiveGME6.
				this.Controller.OnHandleEvent ("SendGME6", null);
				string urlToDownLoad = "load_asset_bundle";
				StartCoroutine (EffectLoadSceneViewScript.Instance.OpenEffect (urlToDownLoad, delegate
					{
						is_ready_to_load = true;
					}));
			}
		}

		/// <summary>
		/// Nhận gme6 trả về từ server .
		/// </summary>
		/// <param name="param">Parameter.</param>
		private void ReceiveGME6 (Dictionary<string, object> param)
		{
			// "errorcode" must be a boxed short. jtype 2 marks a Play Now join.
			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = IEPlaynow ((short)param ["errorcode"], (string)param ["GameId"], (string)param ["tableid"], (string)param ["errormsg"], 2, end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		private IEnumerator IEPlaynow (short error, string gameId, string tableId, string msg, int jtype, OnIEnumeratorEnd end)
		{
			if (!isdestroyed)
			{
				// Error 0 stores the join details and an empty password, then waits in
				// EffectAndLoadScreen for is_ready_to_load. Any other code shows the server
				// message, closes the load effect and allows Play Now again.
				if (error == 0)
				{
					DataDispatchHelper.SetData ("GameId", gameId);
					DataDispatchHelper.SetData ("TableId", tableId);
					DataDispatchHelper.SetData ("jtype", jtype);
					DataDispatchHelper.SetData ("Password", string.Empty);
					string game_Id = (string)DataDispatchHelper.GetData ("GameId");
					StartCoroutine (EffectLoadSceneViewScript.Instance.OpenEffect ());
					EffectMain_LobbyViewScript.Instance.CloseMainGame ();
					StartCoroutine (EffectAndLoadScreen (game_Id));
				}
				else
				{
					Debug.LogError ("IEPLAY NOW ERROR");
					ClickPlayNow = true;
					PopupViewScript.GetInstance ().ShowAlertPopup (msg, null,"pupup_close", 1 , string.Empty,-1);
					StartCoroutine (EffectLoadSceneViewScript.Instance.CloseEffect ());
				}
				yield return null;
				if (end != null)
				{
					end.OnEnd (this);
				}
			}
		}

		/// <summary>
		/// Search a table by its id.
		/// </summary>
		/// <param name="id">Table identifier.</param>
		public void Click_SearchTable (string id)
		{
			// isSearchTable is set, so a password prompt that follows sends JoinTableSearch.
			isSearchTable = true;
			var data = new Dictionary<string, object> ();
			data.Add ("TableId", id);
			data.Add ("password", string.Empty);
			this.Controller.OnHandleEvent ("SearchTableId", data);
		}

		/// <summary>
		/// Nếu id table search có password => nhập mk.
		/// </summary>
		/// <param name="param">Parameter.</param>
		private void ShowPopUpInputPasswordSearch (Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = ShowInputPassword (param, end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		private IEnumerator ShowInputPassword (Dictionary<string, object> param, OnIEnumeratorEnd end)
		{
			// Error code 6 opens the password prompt as well as the notice. Any other code only
			// shows the server's message.
			if ((short)param ["errorcode"] == 6)
			{
				Click_ShowPopupPassword ();
				NotifyView.Instance.CallNotify (LangHelper.GetText ("lobby_errorpassword"), 230);
			}
			else
			{
				NotifyView.Instance.CallNotify ((string)param ["errormsg"], 230);
			}
			yield return null;
			end.OnEnd (this);
		}

		/// <summary>
		/// GME3 trả về thông tin bàn.
		/// </summary>
		/// <param name="param">Parameter.</param>
		private void JoinGameSeachOK (Dictionary<string, object> param)
		{
			// The table found by the search was joined. The scene is loaded on a coroutine.
			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = JoinToTable (end);
			IEnumeratorS ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		private IEnumerator JoinToTable (OnIEnumeratorEnd end)
		{
			if (!isdestroyed)
			{
				// Closes the main panel and waits 0.35 seconds, then picks the scene from the
				// dispatched game id. "XOC" and any id not listed load nothing.
				EffectMain_LobbyViewScript.Instance.CloseMainGame ();
				yield return new WaitForSeconds (.35f);
				string gameid = PlayerPrefs.GetString ("GameId");
				string game_Id = (string)DataDispatchHelper.GetData ("GameId"); 
				Debug.LogError ("GAMEID :  " + game_Id);
				switch (game_Id)
				{
				case "TLMN":
				case "BIG2":
					LoadScene ("InGameTLMN");
					break;
				case "POKER":
				case "LIENG":
				case "GAOGAE2":
				case "GAOGAE":
				case "LIENGMAU":
					LoadScene ("Poker");
					break;
				case "XOC":
					break;
				case "MAUBINH":
					LoadScene ("MauBinh");
					break;
				case "DUMMY":
					LoadScene ("Dummy");
					break;
				case "XOCDIA":
					LoadScene ("XocDia");
					break;
				}
				yield return null;
				end.OnEnd (this);
			}
		}

		/// <summary>
		/// Get the the blind when select one level on popup Create mini game.
		/// </summary>
		public void Get_BlindsCreateTable (int LevelBlind)
		{
			// Sends the chosen blind level. The blinds come back in GetBlindsCreateTable.
			var data = new Dictionary<string, object> ();
			data.Add ("BlindLevel", LevelBlind);
			this.Controller.OnHandleEvent ("GetBlindsCreateTable", data);
		}

		private void GetBlindsCreateTable (Dictionary<string, object> param)
		{
			// The "BlindsCreateTable" value must be a long array. It is handed straight to the
			// create-table popup.
			long[] BlindsCreateTable = (long[])param ["BlindsCreateTable"];
			CreateNewTableViewScript.Instance.arrBlind = BlindsCreateTable;
		}

		protected override void OpenReconnecting (Dictionary<string, object> param)
		{
			// Queues two coroutines: one opens the reconnect panel and one hides the loading
			// popup. The shared ienus field is overwritten in between.
			Debug.LogError ("OpenReconecting");
			base.OpenReconnecting (param);

			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = OpenReconnect (end);
			ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);

			OnIEnumeratorEnd end1 = new OnIEnumeratorEnd ();
			ienu = HideLoading (end1);
			ienus = new IEnumeratorS (ienu, end1);
			RunViewScript (ienus, false);
		}

		private IEnumerator OpenReconnect (OnIEnumeratorEnd end)
		{
			if (!isdestroyed)
			{
				reconnect.Open ();
			}
			yield return null;
			end.OnEnd (this);
		}

		protected override void HideReconnecting (Dictionary<string, object> param)
		{
			// Runs the base handling, then closes the reconnect panel on a coroutine.
			base.HideReconnecting (param);

			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = CloseReconnect (end);
			ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		private IEnumerator CloseReconnect (OnIEnumeratorEnd end)
		{
			if (!isdestroyed)
			{
				reconnect.Close ();
			}
			yield return null;
			end.OnEnd (this);
		}

		protected override void OpenLoadingProgress (Dictionary<string, object> param)
		{
			// Runs the base handling, then opens the loading popup on a coroutine.
			base.OpenLoadingProgress (param);

			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = OpenLoading (end);
			ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		private IEnumerator OpenLoading (OnIEnumeratorEnd end)
		{
			if (!isdestroyed)
			{
				loading.Open ();
			}
			yield return null;
			end.OnEnd (this);
		}

		protected override void HideLoadingProgress (Dictionary<string, object> param)
		{
			// Runs the base handling, then closes the loading popup on a coroutine.
			base.HideLoadingProgress (param);

			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = HideLoading (end);
			ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		private IEnumerator HideLoading (OnIEnumeratorEnd end)
		{
			if (!isdestroyed)
			{
				loading.Close ();
			}
			yield return null;
			end.OnEnd (this);
		}

		protected override void OnAutoLoginSuccess (Dictionary<string, object> param)
		{
			// A successful auto-login is handled like a completed reconnect.
			base.OnAutoLoginSuccess (param);
			OnReconnected (null);
		}

		protected override void OpenRetryPopup (Dictionary<string, object> param)
		{
			base.OpenRetryPopup (param);

			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = PopupRetryConnect (LangHelper.GetText ("reconnect_retry"), end);
			ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		protected override void OnReconnected (Dictionary<string, object> param)
		{
			base.OnReconnected (param);
			Debug.LogError ("RECONECT SUCCSES");
			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = ReconectSuccses (end);
			ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		private IEnumerator ReconectSuccses (OnIEnumeratorEnd end)
		{
			if (!isdestroyed)
			{
				// If the session started at login, the game list is requested again. Otherwise the
				// current lobby's blind levels and tables are.
				if (ClientHelper.UserInfo.FROMLOGIN)
				{
					SendCMN3 ();
				}
				else
				{
					SendSBI0 ();
					SendSBI1 ();
				}
				yield return null;
				end.OnEnd (this);
			}
		}

		protected override void ToHomeScene (Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = ToHomeSceneIE (end);
			ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		private IEnumerator ToHomeSceneIE (OnIEnumeratorEnd end)
		{
			// Waits one frame, then clears the user data and saved level keys before the home
			// scene loads.
			yield return null;
			if (!isdestroyed)
			{
				ClientHelper.UserInfo.ClearUserInfo ();
				PlayerPrefs.DeleteKey ("level");
				PlayerPrefs.DeleteKey ("levelType");
				PlayerPrefs.Save ();
				LoadLevel ("HomeScene");
			}
			end.OnEnd (this);
		}

		private IEnumerator PopupRetryConnect (string msg, OnIEnumeratorEnd end)
		{
			if (!isdestroyed)
			{
				// OK retries the connection and cancel quits the application.
				PopupViewScript.GetInstance ().ShowFullPopup (msg, RetryConfirm, RetryCancel, "ok_default", "reconnect_cancel_btn", -1, string.Empty, -1);
			}
			yield return null;
			end.OnEnd (this);
		}

		/// <summary>
		/// Shows the loading popup and starts the network connection again.
		/// </summary>
		private void RetryConfirm ()
		{
			loading.Open ();
			Network.NetworkConnector.StartNetwork ();
		}

		/// <summary>
		/// Quits the application, passing true to QuitApplication.
		/// </summary>
		private void RetryCancel ()
		{
			AppFunctionHelper.QuitApplication (true);
		}

		private void LGIMinus1 (Dictionary<string, object> param)
		{
			// The "msg" text from param is shown in a popup.
			string msg = (string)param ["msg"];
			OnIEnumeratorEnd end = new OnIEnumeratorEnd ();
			ienu = LGIMinus1Popup (msg, end);
			ienus = new IEnumeratorS (ienu, end);
			RunViewScript (ienus, false);
		}

		private IEnumerator LGIMinus1Popup (string msg, OnIEnumeratorEnd end)
		{
			if (!isdestroyed) {
				// OK starts the load effect and sends "HomeScene" through _LoadLevelUnActiveation.
				// That id falls to ToHomeConfirm.
				PopupViewScript.GetInstance().ShowAlertPopup(msg, delegate
					{
						StartCoroutine(EffectLoadSceneViewScript.Instance.OpenEffect());
						StartCoroutine(_LoadLevelUnActiveation("HomeScene"));
						is_ready_to_load = true;
					}
						, "ok_default",10);
			}
			yield return null;
			end.OnEnd (this);
		}

		private void ToHomeConfirm ()
		{
			// Clears the stored LGI -1 state, marks the next lobby entry as coming from login,
			// logs out of Facebook if a session exists, removes the saved level keys, then loads
			// HomeScene and turns off auto-login.
			DataDispatchHelper.SetData (DataDispatchHelper.KEY_LGI_MINUS_1, false);
			DataDispatchHelper.SetData (DataDispatchHelper.KEY_LGI_MINUS_1_MSG, string.Empty);
			ClientHelper.UserInfo.FROMLOGIN = true;
			if (FB.IsLoggedIn)
			{
				FB.Logout ();
			}
			PlayerPrefs.DeleteKey ("level");
			PlayerPrefs.DeleteKey ("levelType");
			PlayerPrefs.Save ();
			LoadLevelUnActivation ("HomeScene");
			Debug.LogError ("LOAD HOME SCENE");
			CacheDataHelper.AUTO_LOGIN = false;
		}

	}
}
