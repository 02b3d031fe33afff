/*
 * Shows a panel listing, for each payment tab, what each pay amount gives in gold and/or silver.
 * Awake registers handlers with the base class, and PanelRatioController drives the panel through
 * them. Each handler unpacks its parameter dictionary and runs a coroutine wrapped in IEnumeratorS
 * with an OnIEnumeratorEnd, which the coroutine signals when it finishes. Open plays an entry
 * effect and then asks the controller to load data. UpdateCateTabs builds the tab buttons from the
 * pay types, and UpdateRatioData builds one tab's rows once and caches them until Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Controller;
using GameProtocol.PAY;
using Model.Helper;
using Model.Object;
using UnityEngine;

namespace View
{
	public class PanelRatioScript : ViewScript
	{
		private const float MOVE_DURATION = .25f;
		private const float ALPHA_DURATION = .25f;
		private const float SCALE_DURATION = .25f;

		#region Variable,Component
		[Header("Buttons")]
		public GameObject BtnClose;
		public UISprite TitleTabBG;
		public UIGrid TitleTabGrid;
		public GameObject TabPrf;
		/// <summary>
		/// Tab buttons start null and are created only when UpdateCateTabsIE first sees their pay
		/// type, so code that touches them must run after that.
		/// </summary>
		private IAPTabItemScript BtnBilling;
		private IAPTabItemScript BtnNapThe;
		private IAPTabItemScript BtnWeb;

		[Header("Contents")]
		public UIScrollView ScrollBilling;
		public UIScrollView ScrollNapThe;
		public UIScrollView ScrollWeb;

		[Header("Other")]
		public GameObject MoveContent;
		public UITexture BackGround;
		public GameObject BlockInput;
		public GameObject Loading;
		public UIWidget ContainerContent;
		public Transform ImgTopSlash;
		public UIScrollView ScrollViewTab;
		public UIGrid GridTab;
		public Transform Pay;
		public Transform Gold;
		public Transform Silver;
		public GameObject RatioItemPrf;

		/// <summary>
		/// Hold only the most recently started coroutine; every handler overwrites both fields.
		/// </summary>
		private IEnumerator ienu;
		private IEnumeratorS ienus;

		private int bgH;
		private UIWidget thisWidget;

		/// <summary>
		/// Rows already built, keyed by tab. A key being present makes UpdateRatioDataIE skip that
		/// tab, so new card data for it is ignored until Reset clears the dictionary.
		/// </summary>
		private Dictionary<PanelRatioController.IAPRatioTab, List<ItemRatioScript>> ratioListDict = new Dictionary<PanelRatioController.IAPRatioTab, List<ItemRatioScript>>();

		public delegate void OnClose();
		public event OnClose OnCloseEvent;
		#endregion

		#region MonoBehavior
		/// <summary>
		/// Handlers are registered here, in Awake, so they exist before Start creates the
		/// controller.
		/// </summary>
		private void Awake()
		{
			thisWidget = MoveContent.GetComponent<UIWidget>();
			RegisterUpdater(GetDataFailAndClose);
			RegisterUpdater(GetDataFail);
			RegisterUpdater(ShowUI);
			RegisterUpdater(ActiveTab);
			RegisterUpdater(DeactiveTab);
			RegisterUpdater(ShowLoadingProcess);
			RegisterUpdater(ShowSuccess);
			RegisterUpdater(UpdateRatioData);
			RegisterUpdater(UpdateCateTabs);
		}
		#endregion

		#region Start && Functionality
		private void Start()
		{
			Controller = new PanelRatioController();
			Controller.StartController(this);
			bgH = BackGround.height;
			UIEventListener.Get(BtnClose).onClick += Close;
			// The panel stays invisible until Open sets alpha back to 1.
			thisWidget.alpha = 0;
			SetUserActionControlActive();
		}

		public void Open()
		{
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			// BlockInput is turned back off only in the callback that runs after the close effect.
			BlockInput.SetActive(true);
			gameObject.SetActive(true);
			thisWidget.alpha = 1f;
			Loading.SetActive(true);
			Controller.OnHandleEvent("Open", null);
			// Loading is requested only after the entry effect brings MoveContent to the origin.
			DialogHelper.FeatureEffect(MoveContent, Vector3.zero, delegate { Controller.OnHandleEvent("StartLoadingData", null); });
		}

		public void Close(GameObject sender)
		{
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			Close();
		}

		/// <summary>
		/// Listeners of OnCloseEvent run first. The controller then receives "Close" twice: once
		/// now and once when the exit effect completes.
		/// </summary>
		private void Close()
		{
			if (OnCloseEvent != null)
			{
				OnCloseEvent();
			}
			
			Controller.OnHandleEvent("Close", null);

			// Slides the content down to y -640. Once the slide ends, the overlay, spinner and all
			// three scroll views are hidden and the panel is made transparent again.
			DialogHelper.FeatureEffect(MoveContent, new Vector3(0, -640, 0), delegate
			{
				Controller.OnHandleEvent("Close", null);
				BlockInput.SetActive(false);
				Loading.SetActive(false);
				ScrollWeb.gameObject.SetActive(false);
				ScrollBilling.gameObject.SetActive(false);
				ScrollNapThe.gameObject.SetActive(false);
				thisWidget.alpha = 0f;
			});
		}
		#endregion

		#region Change tabs
		/// <summary>
		/// Each tab button only passes its tab to the controller under the key "tab". The visible
		/// switch comes back through the ActiveTab and DeactiveTab handlers.
		/// </summary>
		private void ChangeToBillingTab(GameObject sender)
		{
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("tab", PanelRatioController.IAPRatioTab.BILLING);
			Controller.OnHandleEvent("ChangeToTab", param);
		}

		private void ChangeToNapTheTab(GameObject sender)
		{
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("tab", PanelRatioController.IAPRatioTab.NAP_THE);
			Controller.OnHandleEvent("ChangeToTab", param);
		}

		private void ChangeToWebTab(GameObject sender)
		{
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("tab", PanelRatioController.IAPRatioTab.WEB);
			Controller.OnHandleEvent("ChangeToTab", param);
		}

		/// <summary>
		/// Destroys every cached row and empties the cache, so the next UpdateRatioData for each
		/// tab rebuilds its rows. Iterating from the end keeps RemoveAt from shifting entries not
		/// yet visited.
		/// </summary>
		public void Reset()
		{
			foreach(List<ItemRatioScript> ritems in ratioListDict.Values)
			{
				for(int i = ritems.Count - 1; i >= 0; i--)
				{
					ItemRatioScript tempItem = ritems[i];
					ritems.RemoveAt(i);
					Destroy(tempItem.gameObject);
				}
			}
			ratioListDict.Clear();
			Controller.OnHandleEvent("ResetData", null);
		}
		#endregion

		#region Show Loading
		/// <summary>
		/// Expects a bool under "isShow". A missing key or a value of another type throws here,
		/// before any coroutine starts.
		/// </summary>
		private void ShowLoadingProcess(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			bool isShow = (bool)param["isShow"];
			ienu = ShowLoadingProcessIE(isShow, end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus);
		}

		private IEnumerator ShowLoadingProcessIE(bool isShow, OnIEnumeratorEnd end)
		{
			ShowLoadingProcess(isShow);
			yield return null;
			end.OnEnd(this);
		}

		private void ShowLoadingProcess(bool isShow)
		{
			Debug.Log("ShowLoadingProcess Ratio:" + isShow);
			Loading.SetActive(isShow);
		}
		#endregion

		#region Set User Action Control Active
		void SetUserActionControlActive()
		{
			UIEventListener.Get(BtnClose).onClick -= Close;
			UIEventListener.Get(BtnClose).onClick += Close;
			if(BtnBilling != null)
			{
				UIEventListener.Get(BtnBilling.gameObject).onClick += ChangeToBillingTab;
			}
			if(BtnNapThe != null)
			{
				UIEventListener.Get(BtnNapThe.gameObject).onClick += ChangeToNapTheTab;
			}
			if(BtnWeb != null)
			{
				UIEventListener.Get(BtnWeb.gameObject).onClick += ChangeToWebTab;
			}
		}
		#endregion

		#region Get data failed
		private void GetDataFailAndClose(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			string msg = (string)param["msg"];
			ienu = GetDataFailAndCloseIE(msg, end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus);
		}

		/// <summary>
		/// Hides the spinner before the alert appears. GetDataFailOnClick is passed as the popup's
		/// click callback.
		/// </summary>
		private IEnumerator GetDataFailAndCloseIE(string msg, OnIEnumeratorEnd end)
		{
			ShowLoadingProcess(false);
			PopupViewScript.GetInstance().ShowAlertPopup(msg, GetDataFailOnClick);
			yield return null;
			end.OnEnd(this);
		}

		private void GetDataFailOnClick()
		{

		}

		/// <summary>
		/// Unlike GetDataFailAndClose, this leaves the loading spinner as it is.
		/// </summary>
		private void GetDataFail(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			string msg = (string)param["msg"];

			ienu = GetDataFailIE(msg, end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus);
		}

		private IEnumerator GetDataFailIE(string msg, OnIEnumeratorEnd end)
		{
			PopupViewScript.GetInstance().ShowAlertPopup(msg);
			yield return null;

			end.OnEnd(this);
		}
		#endregion

		private void ShowUI(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();

			ienu = ShowUIIE(end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus);
		}

		private IEnumerator ShowUIIE(OnIEnumeratorEnd end)
		{
			yield return null;

			end.OnEnd(this);
		}

		private void ActiveTab(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			PanelRatioController.IAPRatioTab tab = (PanelRatioController.IAPRatioTab)param["tab"];

			ienu = ActiveTabIE(tab, end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus);
		}

		/// <summary>
		/// Assumes the button for this tab was already created by UpdateCateTabsIE. Pointing the
		/// content container's UIDragScrollView at the chosen scroll view makes drags on the
		/// content area scroll the list that is showing.
		/// </summary>
		private IEnumerator ActiveTabIE(PanelRatioController.IAPRatioTab tab, OnIEnumeratorEnd end)
		{
			switch(tab)
			{
				case PanelRatioController.IAPRatioTab.BILLING:
					BtnBilling.SetSelect(true);
					ScrollBilling.gameObject.SetActive(true);
					ContainerContent.GetComponent<UIDragScrollView>().scrollView = ScrollBilling;
					ScrollBilling.ResetPosition();
					break;
				case PanelRatioController.IAPRatioTab.NAP_THE:
					BtnNapThe.SetSelect(true);
					ScrollNapThe.gameObject.SetActive(true);
					ContainerContent.GetComponent<UIDragScrollView>().scrollView = ScrollNapThe;
					ScrollNapThe.ResetPosition();
					break;
				case PanelRatioController.IAPRatioTab.WEB:
					BtnWeb.SetSelect(true);
					ScrollWeb.gameObject.SetActive(true);
					ContainerContent.GetComponent<UIDragScrollView>().scrollView = ScrollWeb;
					break;
			}

			yield return null;
			end.OnEnd(this);
		}

		private void DeactiveTab(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			PanelRatioController.IAPRatioTab tab = (PanelRatioController.IAPRatioTab)param["tab"];

			ienu = DeactiveTabIE(tab, end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus);
		}

		/// <summary>
		/// Each scroll view's position is reset before it is hidden, so the list starts from its
		/// reset position when the tab is shown again.
		/// </summary>
		private IEnumerator DeactiveTabIE(PanelRatioController.IAPRatioTab tab, OnIEnumeratorEnd end)
		{
			switch(tab)
			{
				case PanelRatioController.IAPRatioTab.BILLING:
					BtnBilling.SetSelect(false);
					ScrollBilling.ResetPosition();
					ScrollBilling.gameObject.SetActive(false);
					break;
				case PanelRatioController.IAPRatioTab.NAP_THE:
					BtnNapThe.SetSelect(false);
					ScrollNapThe.ResetPosition();
					ScrollNapThe.gameObject.SetActive(false);
					break;
				case PanelRatioController.IAPRatioTab.WEB:
					BtnWeb.SetSelect(false);
					ScrollWeb.ResetPosition();
					ScrollWeb.gameObject.SetActive(false);
					break;
			}

			yield return null;
			end.OnEnd(this);
		}

		private void ShowSuccess(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			string msg = (string)param["msg"];

			ienu = ShowSuccessIE(msg, end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus);
		}

		private IEnumerator ShowSuccessIE(string msg, OnIEnumeratorEnd end)
		{
			PopupViewScript.GetInstance().ShowAlertPopup(msg);
			yield return null;
			end.OnEnd(this);
		}

		/// <summary>
		/// Expects "cards" as PAY12_Response.Card[] and "curTab" as the tab the cards belong to.
		/// </summary>
		private void UpdateRatioData(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			PAY12_Response.Card[] cards = (PAY12_Response.Card[])param["cards"];
			PanelRatioController.IAPRatioTab curIAPState = (PanelRatioController.IAPRatioTab)param["curTab"];

			ienu = UpdateRatioDataIE(cards, curIAPState, end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus);
		}

		private IEnumerator UpdateRatioDataIE(PAY12_Response.Card[] cards, PanelRatioController.IAPRatioTab curIAPState, OnIEnumeratorEnd end)
		{
			// Rows are built only the first time data arrives for a tab. A tab value outside the
			// three cases leaves go null, and nothing is cached.
			if(!ratioListDict.ContainsKey(curIAPState))
			{
				GameObject go = null;
				switch(curIAPState)
				{
					case PanelRatioController.IAPRatioTab.BILLING:
						go = ScrollBilling.gameObject;
						break;
					case PanelRatioController.IAPRatioTab.NAP_THE:
						go = ScrollNapThe.gameObject;
						break;
					case PanelRatioController.IAPRatioTab.WEB:
						go = ScrollWeb.gameObject;
						break;
				}

				if(go != null)
				{
					List<ItemRatioScript> itemRatioList = new List<ItemRatioScript>();
					for(int i = 0; i < cards.Length; i++)
					{
						ItemRatioScript item = NGUITools.AddChild(go, RatioItemPrf).GetComponent<ItemRatioScript>();
						// Even rows show their background and odd rows do not, so rows 0, 2 and 4
						// are striped.
						if(i % 2 == 0)
						{
							item.BG.SetActive(true);
						}
						else
						{
							item.BG.SetActive(false);
						}

						item.LblPay.text = cards[i].Pay;

						// Type 0 shows silver only, 1 gold only and 2 both. Any other type leaves
						// both labels as the prefab set them.
						if(cards[i].Type == 0)
						{
							item.LblGold.text = string.Empty;
							long temp = Convert.ToInt64(cards[i].CashSilver);
							item.LblSilver.text = MoneyHelper.FormatAbsoluteSilver(temp);
						}
						else if(cards[i].Type == 1)
						{
							long temp = Convert.ToInt64(cards[i].CashGold);
							item.LblGold.text = MoneyHelper.FormatAbsoluteGold(temp);
							item.LblSilver.text = string.Empty;
						}
						else if(cards[i].Type == 2)
						{
							long temp = Convert.ToInt64(cards[i].CashGold);
							item.LblGold.text = MoneyHelper.FormatAbsoluteGold(temp);
							temp = Convert.ToInt64(cards[i].CashSilver);
							item.LblSilver.text = MoneyHelper.FormatAbsoluteSilver(temp);
						}

						// ImgNew is only ever switched on, so rows not marked new keep the
						// prefab's default.
						if(cards[i].IsNew == true)
						{
							item.ImgNew.SetActive(true);
						}

						if(!string.IsNullOrEmpty(cards[i].Bonus))
						{
							item.SetBonus(cards[i].BonusType, cards[i].Bonus);
						}

						// Rows stack downward from the top. With a row height of 60, row 3 sits at
						// y -180.
						item.transform.localPosition = new Vector3(0, -i * item.GetHeight(), 0);
						

						itemRatioList.Add(item);
					}

					ratioListDict.Add(curIAPState, itemRatioList);
					// The scroll view is reset one frame after all rows are added and the tab is
					// cached.
					yield return null;
					switch(curIAPState)
					{
						case PanelRatioController.IAPRatioTab.BILLING:
							ScrollBilling.ResetPosition();
							break;
						case PanelRatioController.IAPRatioTab.NAP_THE:
							ScrollNapThe.ResetPosition();
							break;
						case PanelRatioController.IAPRatioTab.WEB:
							ScrollWeb.ResetPosition();
							break;
					}
				}
			}

			yield return null;
			end.OnEnd(this);
		}

		private void UpdateCateTabs(Dictionary<string, object> param)
		{
			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			// Expects a PAY8_Response.CashInType[] under "cashInTypes".
			PAY8_Response.CashInType[] cashInTypes = (PAY8_Response.CashInType[])param["cashInTypes"];

			ienu = UpdateCateTabsIE(cashInTypes, end);
			ienus = new IEnumeratorS(ienu, end);
			RunViewScript(ienus);
		}

		/// <summary>
		/// Pay type 1 maps to the NapThe tab, 2 and 3 both map to the Billing tab, and 4 maps to
		/// the Web tab. Other values are ignored. A button is instantiated and hooked up only once,
		/// while its label is overwritten on every call. IsLast is set on whichever button matches
		/// the final entry.
		/// </summary>
		public IEnumerator UpdateCateTabsIE(PAY8_Response.CashInType[] cashInTypes, OnIEnumeratorEnd end)
		{
			int len = cashInTypes.Length;
			for (int i = 0; i < len; i++)
			{
				int payType = Convert.ToInt32(cashInTypes[i].PayType);
				switch (payType)
				{
					case 1:
						if (null == BtnNapThe)
						{
							// New buttons are added as children of TitleTabGrid, in the order
							// their pay types appear in the array.
							BtnNapThe = NGUITools.AddChild(TitleTabGrid.gameObject, TabPrf).GetComponent<IAPTabItemScript>();
							UIEventListener.Get(BtnNapThe.gameObject).onClick += ChangeToNapTheTab;
						}
						BtnNapThe.SetLbl(cashInTypes[i].PayName);
						if (i == len - 1) BtnNapThe.IsLast = true;
						break;
					case 2:
						if (null == BtnBilling)
						{
							BtnBilling = NGUITools.AddChild(TitleTabGrid.gameObject, TabPrf).GetComponent<IAPTabItemScript>();
							UIEventListener.Get(BtnBilling.gameObject).onClick += ChangeToBillingTab;
						}
						BtnBilling.SetLbl(cashInTypes[i].PayName);
						if (i == len - 1) BtnBilling.IsLast = true;
						break;
					case 3:
						if (null == BtnBilling)
						{
							BtnBilling = NGUITools.AddChild(TitleTabGrid.gameObject, TabPrf).GetComponent<IAPTabItemScript>();
							UIEventListener.Get(BtnBilling.gameObject).onClick += ChangeToBillingTab;
						}
						BtnBilling.SetLbl(cashInTypes[i].PayName);
						if (i == len - 1) BtnBilling.IsLast = true;
						break;
					case 4:
						if (null == BtnWeb)
						{
							BtnWeb = NGUITools.AddChild(TitleTabGrid.gameObject, TabPrf).GetComponent<IAPTabItemScript>();
							UIEventListener.Get(BtnWeb.gameObject).onClick += ChangeToWebTab;
						}
						// Only the Web button is explicitly activated, whether it is new or
						// reused.
						BtnWeb.gameObject.SetActive(true); 
						BtnWeb.SetLbl(cashInTypes[i].PayName);
						if (i == len - 1) BtnWeb.IsLast = true;
						break;
				}
			}

			// With exactly two pay types, each matching button gets half the tab background's
			// width. A 400-wide background gives two 200-wide tabs, and GridTab's cell width is
			// set to the same value. If the two entries are types 2 and 3, both set the Billing
			// button's width.
			if (2 == cashInTypes.Length)
			{
				int w = TitleTabBG.width / 2;
				for (int i = 0; i < cashInTypes.Length; i++)
				{
					int payType = Convert.ToInt32(cashInTypes[i].PayType);
					switch (payType)
					{
						case 1: BtnNapThe.SetWidth(w); break;
						case 2: BtnBilling.SetWidth(w); break;
						case 3: BtnBilling.SetWidth(w); break;
						case 4: BtnWeb.SetWidth(w); break;
					}
				}
				GridTab.cellWidth = w;
			}
			else if (1 == cashInTypes.Length)
			{
				TitleTabBG.gameObject.SetActive(false);

				ContainerContent.topAnchor.target = ImgTopSlash;
				ContainerContent.topAnchor.relative = 0;
				ContainerContent.ResetAndUpdateAnchors();

				UIWidget[] childWidget = ContainerContent.GetComponentsInChildren<UIWidget>();
				for (int i = 0; i < childWidget.Length; i++)
				{
					childWidget[i].ResetAndUpdateAnchors();
				}
			}

			// After waiting one frame, GridTab is repositioned and the tab scroll view is reset
			// before the end callback fires.
			yield return null;
			GridTab.Reposition();
			ScrollViewTab.ResetPosition();
			end.OnEnd(this);
		}
	}
}
