/*
 * Runs a leaderboard panel: it slides in and out, sends user actions to a PanelTopController as
 * named events, and applies the controller's updates through handlers registered in Awake. Most
 * handlers wrap their work in an IEnumeratorS and hand it to RunViewScript. When a player list
 * arrives, up to 20 rows are filled and scaled in one after another, and avatars then load in a
 * chain where each download's callback requests the next. Update hides rows scrolled out of view
 * by setting their alpha. The runLoadAvatar, isClose and playerTop fields are shared across these
 * paths, so closing, switching tab or switching game halts an avatar chain started for an older
 * list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameProtocol.PRX;
using Model.Object;
using Model.Helper;
using DG.Tweening;

namespace View
{
	public class PanelTopScript : ViewScript
	{
		private const float MOVE_DURATION = 0.25f;
		private const float ALPHA_DURATION = 0.25f;
		/// <summary>
		/// Duration of each row's pop-in scale tween in UpdateTopList.
		/// </summary>
		private const float SCALE_DURATION = 0.15f;

		[Header("Buttons")]
		public GameObject BtnClose;
		public UISprite BtnFirstTab;
		public UISprite BtnSecondTab;
		public UISprite BtnNext;
		public UISprite BtnPrev;

		[Header("Labels")]
		public UILabel LblSubTitle;
		public UILabel LblFirstTab;
		public UILabel LblSecondTab;
		public UILabel LblNoData;

		[Header("Top Items")]
		public TopItemScript[] TopItems;

		[Header("Other")]
		public GameObject Loading;
		public UIWidget ContainerTop;
		public UIScrollView ScrollView;
		public UIViewport ViewPort;
		public GameObject TopLeft;
		public GameObject BottomRight;
		/// <summary>
		/// Latest coroutine built by a handler and its IEnumeratorS wrapper; every handler
		/// overwrites both before calling RunViewScript.
		/// </summary>
		private IEnumerator ienu;
		private IEnumeratorS ienus;

		private int bgH;
		/// <summary>
		/// Rows that fit between TopLeft and BottomRight, rounded up; Update uses it to pick
		/// visible rows, and UpdateTopList uses it to choose which row's tween starts the avatar
		/// chain.
		/// </summary>
		private int rowPerScreen;
		private int heightPerItem;
		/// <summary>
		/// Distance the scroll view has moved up from its starting position, clamped at zero.
		/// </summary>
		private float deltaY;
		private float ScrollViewStartY;
		private UIWidget thisWidget;

		public GameObject MoveContent;
		public UITexture BackGround;
		public GameObject BlockInput;
		public Texture AvatarDefault;

		/// <summary>
		/// Set by OpenClickProfile 0.2 s after the last row appears and cleared by the click that
		/// opens a profile; TopItemsClick ignores clicks while it is false.
		/// </summary>
		private bool isClickViewProfile;

		/// <summary>
		/// Set by Close(); UpdateTopList reads it to decide whether avatar loading may resume, and
		/// the waiting coroutines stop once it is set.
		/// </summary>
		private bool isClose;
		private bool isRequest;

		/// <summary>
		/// Profile data captured by TopItemsClick and used by CallProfile after the close slide
		/// finishes.
		/// </summary>
		private bool isOpenProfile;
		private UITexture txtProfile;
		private string urerProfile;
		private string displayNameProfile;


		/// <summary>
		/// Cleared by closing, tab switches and game switches; StartLoadingImage and
		/// OpenClickProfile check it so that stale work stops.
		/// </summary>
		private bool runLoadAvatar;

		/// <summary>
		/// A pending tab request; each is cleared once ChangeToTab has been sent, which ends that
		/// tab's waiting coroutine.
		/// </summary>
		private bool isFirstTab;
		private bool isSecondTab;

		/// <summary>
		/// The list whose avatar chain is current; StartLoadingImage compares it by reference to
		/// detect that a newer list has replaced it.
		/// </summary>
		private PlayerTop[] playerTop;

		#region Unity

		void Awake()
		{
			// Taken from MoveContent rather than this object, so setting thisWidget.alpha shows or
			// hides the sliding content.
			thisWidget = MoveContent.GetComponent<UIWidget>();

			RegisterUpdater(SetUserActionControlActive);
			RegisterUpdater(SetUserActionControlInactive);
			RegisterUpdater(GetTopCatesFail);
			RegisterUpdater(ShowUI);
			RegisterUpdater(SetCurrentGame);
			RegisterUpdater(SetCatesName);
			RegisterUpdater(ShowFirstTab);
			RegisterUpdater(ShowSecondTab);
			RegisterUpdater(HideFirstTab);
			RegisterUpdater(HideSecondTab);
			RegisterUpdater(UpdateTopList);
			RegisterUpdater(UpdateNoData);
			RegisterUpdater(SetLoading);
		}

		// Use this for initialization
		void Start()
		{
			// Open sends events through Controller, so it relies on Start having run first.
			Controller = new PanelTopController();
			Controller.StartController(this);
			bgH = BackGround.height;
			UIEventListener.Get(BtnClose).onClick += Close;
			for (int i = 0; i < TopItems.Length; i++)
			{
				UIEventListener.Get(TopItems[i].gameObject).onClick += TopItemsClick;
			}
			// TopItems must not be empty. Example: TopLeft at y 300, BottomRight at y -250, rows
			// 100 high gives 550 / 100 = 5.5, which rounds up to 6 rows.
			heightPerItem = TopItems[0].GetHeight();
			rowPerScreen = Mathf.CeilToInt((TopLeft.transform.localPosition.y - BottomRight.transform.localPosition.y) / heightPerItem);
			Debug.Log("rowperscreen: " + rowPerScreen);
			ScrollViewStartY = ScrollView.transform.localPosition.y;

			// Tabs, arrows and the list start hidden; ShowUI, SetCatesName and UpdateTopList make
			// them visible later.
			BtnFirstTab.alpha = 0;
			BtnSecondTab.alpha = 0;
			BtnNext.alpha = 0;
			BtnPrev.alpha = 0;
			LblFirstTab.alpha = 0;
			LblSecondTab.alpha = 0;

			ContainerTop.alpha = 0;
			thisWidget.alpha = 0;
		}

		// Update is called once per frame
		void Update()
		{
			base.Update();
			// Culling runs only when there are more rows than fit on screen. Example: 20 rows, 6
			// per screen, 100 high, scrolled 250: hideItemsCount is 2, so rows 0–1 are hidden; 18
			// > 7, so rows 2–8 are shown and rows 9–19 hidden.
			if (TopItems.Length > rowPerScreen)
			{
				deltaY = ScrollView.transform.localPosition.y - ScrollViewStartY;
				// A pull past the top makes deltaY negative; clamping it keeps every row from the
				// first onward visible.
				if (deltaY < 0)
				{
					deltaY = 0f;
				}
				int hideItemsCount = (int)(deltaY / heightPerItem);

				for (int i = 0; i < hideItemsCount; i++)
				{
					TopItems[i].SetAlpha(0);
				}
				int hideItemFromUp = TopItems.Length - hideItemsCount;
				if (hideItemFromUp > (rowPerScreen + 1))
				{
					for (int i = hideItemsCount; i < (hideItemsCount + rowPerScreen + 1); i++)
					{
						TopItems[i].SetAlpha(1);
					}
					for (int i = (hideItemsCount + rowPerScreen + 1); i < TopItems.Length; i++)
					{
						TopItems[i].SetAlpha(0);
					}
				}
				else
				{
					for (int i = hideItemsCount; i < TopItems.Length; i++)
					{
						TopItems[i].SetAlpha(1);
					}
				}
			}
		}

		public bool RunLoadAvatarThread
		{
			get
			{
				return runLoadAvatar;
			}
			set
			{
				runLoadAvatar = value;
			}
		}
		#endregion
		public void Open()
		{
			// Resets the close and profile flags from any earlier session before the controller is
			// told to open and load.
			runLoadAvatar = true;
			isOpenProfile = false;
			isClose = false;
			isClickViewProfile = false;
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			BlockInput.SetActive(true);
			gameObject.SetActive(true);
			thisWidget.alpha = 1f;
			ScrollView.ResetPosition();
			Loading.SetActive(true);
			Controller.OnHandleEvent("Open", null);

			DialogHelper.FeatureEffect(MoveContent, Vector3.zero, null, 0.3f);

			// Points the viewport at the same corners that rowPerScreen was measured from.
			ViewPort.topLeft = TopLeft.transform;
			ViewPort.bottomRight = BottomRight.transform;

			Controller.OnHandleEvent("StartLoadingData", null);
		}

		public void Close(GameObject sender)
		{
			// Cleared first so that a running avatar chain stops at its next step.
			runLoadAvatar = false;

			// If the image flag is set, Close() runs once after 0.2 s; otherwise waittingAndClose
			// handles it.
			if (ImageLoadHelperTLMN.Instance.isLoadImg)
			{
				SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
				StartCoroutine(waittingClose());
			}
			else
			{
				StartCoroutine(waittingAndClose());
			}
		}

		private IEnumerator waittingClose()
		{
			yield return new WaitForSeconds(0.2f);
			if (!isdestroyed)
			{
				Close();
			}
		}

		private IEnumerator waittingAndClose()
		{
			// Close() sets isClose, so the pass after the first call ends the loop; if the panel
			// is already closed on entry, nothing happens.
			while (!IsDestroyed)
			{
				if (!isClose)
				{
					if (ImageLoadHelperTLMN.Instance.isLoadImg)
					{
						yield return new WaitForSeconds(0.2f);
					}
					Close();
					yield return new WaitForSeconds(0.5f);
				}
				else
				{
					yield break;
				}
			}
		}

		private void Close()
		{
			// Clears the list and tells the controller to reset and close, then slides MoveContent
			// down by 640 over 0.3 s.
			isClose = true;
			ContainerTop.alpha = 0;
			Controller.OnHandleEvent("ResetData", null);
			Controller.OnHandleEvent("Close", null);

			DialogHelper.FeatureEffect(MoveContent, new Vector3(0f, -640f, 0f),
				delegate()
				{
					// Runs when the slide ends: releases the input blocker, hides the content and,
					// if a row was clicked, opens that profile.
					BlockInput.SetActive(false);
					thisWidget.alpha = 0f;

					if (isOpenProfile)
					{
						StartCoroutine(CallProfile());
					}
				},
				0.3f);
		}

		private void ChangeToFirstTab(GameObject sender)
		{
			// Stops avatar loading for the current list and records the tab request, clearing the
			// other tab's request so its waiting coroutine exits.
			runLoadAvatar = false;
			isFirstTab = true;
			isSecondTab = false;
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			if (ImageLoadHelperTLMN.Instance.isLoadImg)
			{
				ClickChangeToFirstTab();
			}
			else
			{
				StartCoroutine(waittingAndChangeToFirstTab());
			}
		}

		private IEnumerator waittingAndChangeToFirstTab()
		{
			if (isFirstTab)
			{
				while (!IsDestroyed)
				{
					// ClickChangeToFirstTab clears isFirstTab, so the ChangeToTab event is sent
					// once and the next pass breaks; a close or a second-tab click also ends the
					// loop.
					if (!isClose && isFirstTab)
					{
						if (ImageLoadHelperTLMN.Instance.isLoadImg)
						{
							yield return new WaitForSeconds(0.05f);
						}
						ClickChangeToFirstTab();
						yield return new WaitForSeconds(0.1f);
					}
					else
					{
						yield break;
					}
				}
			}
		}

		private void ClickChangeToFirstTab()
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("index", 0);
			Controller.OnHandleEvent("ChangeToTab", param);
			// Clearing the flag is what ends waittingAndChangeToFirstTab.
			isFirstTab = false;
		}


		private void ChangeToSecondTab(GameObject sender)
		{
			runLoadAvatar = false;
			isFirstTab = false;
			isSecondTab = true;
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			if (ImageLoadHelperTLMN.Instance.isLoadImg)
			{
				ClickChangeToSecondTab();
			}
			else
			{
				StartCoroutine(waittingAndChangeToSecondTab());
			}
		}

		private IEnumerator waittingAndChangeToSecondTab()
		{
			if (isSecondTab)
			{
				while (!IsDestroyed)
				{
					if (!isClose && isSecondTab)
					{
						if (ImageLoadHelperTLMN.Instance.isLoadImg)
						{
							yield return new WaitForSeconds(0.05f);
						}
						ClickChangeToSecondTab();
						yield return new WaitForSeconds(0.1f);
					}
					else
					{
						yield break;
					}
				}
			}
		}

		/// <summary>
		/// Same as ClickChangeToFirstTab with tab index 1; clearing isSecondTab ends its waiting
		/// coroutine.
		/// </summary>
		private void ClickChangeToSecondTab()
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("index", 1);
			Controller.OnHandleEvent("ChangeToTab", param);
			isSecondTab = false;
		}

		/// <summary>
		/// Stops the current avatar chain and asks the controller for the adjacent game's list;
		/// ToPrevGame does the same in the other direction.
		/// </summary>
		void ToNextGame(GameObject sender)
		{
			runLoadAvatar = false;
			Controller.OnHandleEvent("ToNextGame", null);
		}

		void ToPrevGame(GameObject sender)
		{
			runLoadAvatar = false;
			Controller.OnHandleEvent("ToPrevGame", null);
		}

		private void TopItemsClick(GameObject sender)
		{
			// Accepted only after OpenClickProfile has armed it, and only once, because the flag
			// is cleared at once; the profile opens from Close's completion callback.
			if (isClickViewProfile)
			{
				isClickViewProfile = false;
				TopItemScript script = sender.GetComponent<TopItemScript>();
				isOpenProfile = true;
				urerProfile = script.UName;
				displayNameProfile = script.DisplayName;
				txtProfile = script.Avatar;
				Close(null);
			}
		}

		IEnumerator CallProfile()
		{
			// Waits a further 0.2 s after the close slide before handing the captured data to
			// ProfileViewScript.
			yield return new WaitForSeconds(0.2f);
			ProfileViewScript.Instance.OpenProfile(urerProfile, displayNameProfile, txtProfile, false);
		}

		private void ShowLoadingProcessUpdater(Dictionary<string, object> param)
		{

		}

		private IEnumerator ShowLoadingProcessIE(OnIEnumeratorEnd end)
		{
			yield return null;
			end.OnEnd(this);
		}

		private void ShowLoadingProcess()
		{

		}

		private void SetUserActionControlInactive(Dictionary<string, object> param)
		{

		}

		private IEnumerator SetUserActionControlInactiveIE(OnIEnumeratorEnd end)
		{
			yield return null;
			end.OnEnd(this);
		}

		/// <summary>
		/// Detaches the tab and arrow handlers. Since -= removes one subscription and += adds one,
		/// each SetUserActionControlActive call needs one call here before the next, or a button
		/// fires its handler twice.
		/// </summary>
		private void SetUserActionControlInactive()
		{
			UIEventListener.Get(BtnFirstTab.gameObject).onClick -= ChangeToFirstTab;
			UIEventListener.Get(BtnSecondTab.gameObject).onClick -= ChangeToSecondTab;
			UIEventListener.Get(BtnNext.gameObject).onClick -= ToNextGame;
			UIEventListener.Get(BtnPrev.gameObject).onClick -= ToPrevGame;
		}
		private void SetUserActionControlActive(Dictionary<string, object> param)
		{

		}

		private IEnumerator SetUserActionControlActiveIE(OnIEnumeratorEnd end)
		{
			yield return null;
			end.OnEnd(this);
		}

		private void SetUserActionControlActive()
		{
			UIEventListener.Get(BtnFirstTab.gameObject).onClick += ChangeToFirstTab;
			UIEventListener.Get(BtnSecondTab.gameObject).onClick += ChangeToSecondTab;
			UIEventListener.Get(BtnNext.gameObject).onClick += ToNextGame;
			UIEventListener.Get(BtnPrev.gameObject).onClick += ToPrevGame;
		}

		private void GetTopCatesFail(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			// The parameters must contain a string under "msg".
			ienu = GetTopCatesFailIE((string)param["msg"], end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus, false);
		}

		private IEnumerator GetTopCatesFailIE(string msg, OnIEnumeratorEnd end)
		{
			ContainerTop.alpha = 0;
			// Hides the list and shows an alert; pressing OK closes the panel through
			// GetTopCatesFailOnClick.
			PopupViewScript.GetInstance().ShowAlertPopup(msg, GetTopCatesFailOnClick, "ok_default", -1, string.Empty, -1);
			yield return null;
			end.OnEnd(this);
		}

		private void GetTopCatesFailOnClick()
		{
			Close();
		}

		private void ShowUI(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			ienu = ShowUIIE(end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus, false);
		}

		private IEnumerator ShowUIIE(OnIEnumeratorEnd end)
		{
			BtnNext.alpha = 1;
			BtnPrev.alpha = 1;
			LblSubTitle.alpha = 1;
			BtnFirstTab.alpha = 1;
			// The second tab button starts at a small nonzero alpha while the first is fully
			// shown.
			BtnSecondTab.alpha = 0.003921569f;
			yield return null;
			end.OnEnd(this);
		}

		private void SetCurrentGame(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			ienu = SetCurrentGameIE((string)param["game_title"], end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus, false);
		}

		private IEnumerator SetCurrentGameIE(string gameTitle, OnIEnumeratorEnd end)
		{
			LblSubTitle.text = gameTitle;
			LblNoData.gameObject.SetActive(false);
			yield return null;
			end.OnEnd(this);
		}

		private void SetCatesName(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			// Only the first entry of "other_cates" is used, so the array needs at least one
			// element.
			ienu = SetCatesNameIE((string)param["first_cate"], (string[])param["other_cates"], end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus, false);
		}

		private IEnumerator SetCatesNameIE(string firstCate, string[] otherCates, OnIEnumeratorEnd end)
		{
			LblFirstTab.text = firstCate;
			LblSecondTab.text = otherCates[0];
			LblFirstTab.alpha = 1;
			LblSecondTab.alpha = 1;
			yield return null;
			end.OnEnd(this);
		}

		private void ShowFirstTab(Dictionary<string, object> param)
		{
			// Fades the first tab button to full alpha over 0.25 s.
			DOTween.To(() => BtnFirstTab.alpha, (x) => BtnFirstTab.alpha = x, 1, 0.25f);
		}

		private void HideFirstTab(Dictionary<string, object> param)
		{
			// Hides the no-data label and fades the tab button down to the same small alpha
			// ShowUIIE uses.
			LblNoData.gameObject.SetActive(false);
			DOTween.To(() => BtnFirstTab.alpha, (x) => BtnFirstTab.alpha = x, 0.003921569f, 0.25f);
		}

		private void ShowSecondTab(Dictionary<string, object> param)
		{
			DOTween.To(() => BtnSecondTab.alpha, (x) => BtnSecondTab.alpha = x, 1, 0.25f);
		}

		private void HideSecondTab(Dictionary<string, object> param)
		{
			LblNoData.gameObject.SetActive(false);
			DOTween.To(() => BtnSecondTab.alpha, (x) => BtnSecondTab.alpha = x, 0.003921569f, 0.25f);
		}

		private void UpdateTopList(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			// The parameters must contain a PlayerTop[] under "playerTop".
			PlayerTop[] playerTop = (PlayerTop[])param["playerTop"];
			ienu = UpdateTopListIE(playerTop, end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus, false);
		}

		private IEnumerator UpdateTopListIE(PlayerTop[] playerTop, OnIEnumeratorEnd end)
		{
			UpdateTopList(playerTop);
			yield return null;
			end.OnEnd(this);
		}

		private void UpdateTopList(PlayerTop[] playerTop)
		{
			// After Close, runLoadAvatar has been cleared and is not restored here, so a list that
			// arrives late is ignored.
			if (!isClose)
			{
				runLoadAvatar = true;
			}
			if (runLoadAvatar)
			{
				ImageLoadHelperTLMN.Instance.isLoadImg = false;
				ScrollView.ResetPosition();
				Loading.SetActive(false);
				ContainerTop.alpha = 1;
				// At most 20 rows are shown; unused rows are deactivated.
				int length = playerTop.Length <= 20 ? playerTop.Length : 20;
				for (int i = length; i < TopItems.Length; i++)
				{
					TopItems[i].gameObject.SetActive(false);
				}
				for (int i = 0; i < length; i++)
				{
					// Each row gets the default avatar and starts at scale zero, then pops in 0.05
					// s after the row before it.
					TopItems[i].Avatar.mainTexture = AvatarDefault;
					TopItems[i].gameObject.SetActive(true);
					TopItems[i].UName = playerTop[i].Username;
					TopItems[i].DisplayName = playerTop[i].DisplayName;
					TopItems[i].SetMoney(MoneyHelper.FormatAbsoluteWithoutUnit(playerTop[i].CashSilver));
					TopItems[i].transform.localScale = Vector3.zero;
					// Copy of i so each completion callback sees its own index.
					int k = i;
					// Example with 6 rows per screen and 20 players: when row 5 finishes, the
					// chain loads avatars 0–19; with 4 players the last row, row 3, starts the
					// chain instead. With exactly 6 players, row 5 is also the last row, so the
					// else-if branch handles it.
					if (i == (rowPerScreen - 1) && i < (length - 1))
					{
						TopItems[k].transform.DOScale(Vector3.one, SCALE_DURATION).SetDelay(k * 0.05f).SetEase(Ease.OutBack).OnComplete(() =>
						{
							// The assignment stores this list as current before the chain starts,
							// so the reference check in StartLoadingImage passes for it and fails
							// for older chains.
							StartLoadingImage(length, this.playerTop = playerTop, 0);
						});
					}
					else if (i == (length - 1))
					{
						TopItems[k].transform.DOScale(Vector3.one, SCALE_DURATION).SetDelay(k * 0.05f).SetEase(Ease.OutBack).OnComplete(() =>
						{
							if (length <= rowPerScreen)
							{
								StartLoadingImage(length, this.playerTop = playerTop, 0);
							}
							else
							{
								// With more rows than fit on screen, the last row loads its own
								// avatar; the chain started at the screen-row tween also reaches
								// it.
								ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(UpdateAvatarHelper.linkPrefix + playerTop[k].Username, TopItems[k].Avatar, null, false, null);
							}
							// Buttons are re-enabled only after the last row has appeared, and
							// profile clicks are armed 0.2 s later.
							SetUserActionControlActive();
							StartCoroutine(OpenClickProfile());
						});
					}
					else
					{
						TopItems[k].transform.DOScale(Vector3.one, SCALE_DURATION).SetDelay(k * 0.05f).SetEase(Ease.OutBack);
					}

				}
			}
		}

		private IEnumerator OpenClickProfile()
		{
			yield return new WaitForSeconds(0.2f);
			// Not armed if the panel was closed or a tab or game switch cleared runLoadAvatar
			// within the delay.
			if (!isdestroyed && runLoadAvatar)
			{
				isClickViewProfile = true;
			}
		}

		private IEnumerator StartLoadingImage(int maxLength, PlayerTop[] playerTop)
		{
			for (int i = 0; i < maxLength; i++)
			{
				if (!isdestroyed)
				{
					ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(UpdateAvatarHelper.linkPrefix + playerTop[i].Username, TopItems[i].Avatar, null, false, null);
				}
				yield return new WaitForSeconds(0.1f);
			}
		}

		/// <summary>
		/// Loads one avatar, and the download callback requests index + 1 until maxLength - 1.
		/// Example: maxLength 3 loads 0, then 1, then 2, and stops. The chain halts if the object
		/// is destroyed, runLoadAvatar is cleared, or a newer list has replaced this.playerTop.
		/// </summary>
		private void StartLoadingImage(int maxLength, PlayerTop[] playerTop, int index)
		{
			if (!isdestroyed && runLoadAvatar && this.playerTop == playerTop)
			{
				ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(UpdateAvatarHelper.linkPrefix + playerTop[index].Username, TopItems[index].Avatar, null, false,
					delegate(WWW WWW)
					{
						if (index < (maxLength - 1))
						{
							StartLoadingImage(maxLength, playerTop, index + 1);
						}
					});
			}
		}

		private void SetLoading(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			ienu = SetLoadingIE(end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus, false);
		}

		private IEnumerator SetLoadingIE(OnIEnumeratorEnd end)
		{
			// Shows the spinner, detaches the tab and arrow handlers, and hides the list until
			// UpdateTopList or UpdateNoData restores them.
			Loading.SetActive(true);
			SetUserActionControlInactive();

			ContainerTop.alpha = 0f;
			yield return null;
			end.OnEnd(this);
		}

		private void UpdateNoData(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			ienu = UpdateNoDataIE(end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus, false);
		}

		private IEnumerator UpdateNoDataIE(OnIEnumeratorEnd end)
		{
			// After a 0.05 s pause, hides the spinner, re-enables the buttons and shows the
			// localized no-data message.
			yield return new WaitForSeconds(0.05f);
			Loading.SetActive(false);
			SetUserActionControlActive();
			LblNoData.gameObject.SetActive(true);
			LblNoData.text = LangHelper.GetText("lobby_top_nodata");
			yield return null;
			end.OnEnd(this);
		}
	}
}
