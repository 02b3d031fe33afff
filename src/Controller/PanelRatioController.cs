/*
 * Drives a top-up rate panel with up to three tabs. On a load event it requests the list of
 * cash-in types (PAY8), maps each type to a tab, tells the view which tabs exist and opens the tab
 * of the first listed type. Entering a tab asks for that tab's rate cards (PAY12). If the cards
 * were fetched before, they come from responseDicts; otherwise they are requested over the
 * network. Tab switches go through ChangeToTab, which exits the old tab before entering the new
 * one, and isOpenning, set by Open and cleared by Close, makes responses that arrive after closing
 * be dropped.
 */
using GameProtocol.PAY;
using Model.Interface;
using Model.Listener;
using Network;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Controller
{
	public class PanelRatioController : UIController
	{
		/// <summary>
		/// Tabs start at 1, so the default value 0 of curIAPState matches none of them and the
		/// first switch after construction or Close always runs ExitFromTab and EnterToTab.
		/// </summary>
		public enum IAPRatioTab
		{
			BILLING = 1,
			NAP_THE,
			WEB,
		}

		private IAPRatioTab curIAPState;
		private IAPRatioTab firstTab;
		private PAY12_Response pay12Response;
		/// <summary>
		/// Cash-in type chosen for each tab by PAY8Handle; RequestPAY12GetRatio reads the Id and
		/// PayType of the current tab's entry.
		/// </summary>
		private Dictionary<IAPRatioTab, PAY8_Response.CashInType> payCatesDicts = new Dictionary<IAPRatioTab, PAY8_Response.CashInType>();
		/// <summary>
		/// Rate responses per tab, kept until ResetData so that returning to a tab skips the
		/// network request.
		/// </summary>
		private Dictionary<IAPRatioTab, PAY12_Response> responseDicts = new Dictionary<IAPRatioTab, PAY12_Response>();
		private int billingType;
		private bool isOpenning;

		public override void StartController(IView view)
		{
			base.StartController(view);

			// These handlers and the network callbacks are the only paths into the private logic
			// below.
			RegisterEventHandler(new EventHandler(Open));
			RegisterEventHandler(new EventHandler(StartLoadingData));
			RegisterEventHandler(new EventHandler(ChangeToTab));
			RegisterEventHandler(new EventHandler(ResetData));
			RegisterEventHandler(new EventHandler(Close));

		}

		/// <summary>
		/// Callers set curIAPState to state before calling, so the rate request below is for this
		/// tab; the loading indicator is shown for BILLING and NAP_THE but not for WEB.
		/// </summary>
		private void EnterToTab(IAPRatioTab state)
		{
			ActiveTab(state);
			switch (state)
			{
				case IAPRatioTab.BILLING:
					Debug.Log("Billing");
					ShowLoading(true);
					break;
				case IAPRatioTab.NAP_THE:
					Debug.Log("Nap The");
					ShowLoading(true);
					break;
				case IAPRatioTab.WEB:
					Debug.Log("Web");
					break;
				default:
					break;
			}
			RequestPAY12GetRatio();
		}

		private void ExitFromTab(IAPRatioTab state)
		{
			DeactiveTab(state);
			switch (state)
			{
				case IAPRatioTab.BILLING:
					break;

				case IAPRatioTab.NAP_THE:
					break;

				case IAPRatioTab.WEB:
					break;

				default:
					break;
			}
		}

		private void ChangeToTab(IAPRatioTab nextState)
		{
			// Switching to the tab already shown does nothing, so no second request is sent.
			if (curIAPState != nextState)
			{
				ExitFromTab(curIAPState);
				curIAPState = nextState;
				EnterToTab(curIAPState);
			}
		}

		private void Open(Dictionary<string, object> ctrlparams)
		{
			isOpenning = true;
		}

		private void StartLoadingData(Dictionary<string, object> ctrlparams)
		{
			RequestPAY8GetCates();
		}

		private void ChangeToTab(Dictionary<string, object> ctrlparams)
		{
			// The value is unboxed as an int and then cast to the tab, so 2 gives NAP_THE.
			IAPRatioTab tab = (IAPRatioTab)(int)ctrlparams["tab"];
			ChangeToTab(tab);
		}

		private void Close(Dictionary<string, object> ctrlparams)
		{
			// Clearing isOpenning makes later responses be ignored, and resetting curIAPState to 0
			// lets the next ChangeToTab enter its tab even if it is the one shown before closing.
			isOpenning = false;
			ExitFromTab(curIAPState);
			curIAPState = default(IAPRatioTab);
		}

		private void ResetData(Dictionary<string, object> ctrlparams)
		{
			// Only the caches are cleared; curIAPState and firstTab keep their values.
			payCatesDicts.Clear();
			responseDicts.Clear();
		}

		#region View
		private void GetDataFailAndClose(string msg)
		{
			Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
			ctrlparams.Add("msg", msg);
			View.OnUpdateUI("GetDataFailAndClose", ctrlparams);
		}

		private void GetDataFail(string msg)
		{
			Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
			ctrlparams.Add("msg", msg);
			View.OnUpdateUI("GetDataFail", ctrlparams);
		}

		private void ShowUI()
		{
			View.OnUpdateUI("ShowUI", null);
		}

		private void ShowLoading(bool isShow)
		{
			Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
			ctrlparams.Add("isShow", isShow);
			View.OnUpdateUI("ShowLoadingProcess", ctrlparams);
		}

		private void UpdateNoData()
		{
			View.OnUpdateUI("UpdateNoData", null);
		}

		private void ActiveTab(IAPRatioTab tab)
		{
			Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
			ctrlparams.Add("tab", tab);
			View.OnUpdateUI("ActiveTab", ctrlparams);
		}

		private void DeactiveTab(IAPRatioTab tab)
		{
			Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
			ctrlparams.Add("tab", tab);
			View.OnUpdateUI("DeactiveTab", ctrlparams);
		}

		private void ShowSuccess(string msg)
		{
			Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
			ctrlparams.Add("msg", msg);
			View.OnUpdateUI("ShowSuccess", ctrlparams);
		}

		private void UpdateRatioData(PAY12_Response.Card[] cards)
		{
			Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
			ctrlparams.Add("cards", cards);
			ctrlparams.Add("curTab", curIAPState);
			View.OnUpdateUI("UpdateRatioData", ctrlparams);
		}

		private void UpdateCateTabs(PAY8_Response response)
		{
			Dictionary<string, object> ctrlparams = new Dictionary<string, object>();
			ctrlparams.Add("cashInTypes", response.CashInTypes);
			View.OnUpdateUI("UpdateCateTabs", ctrlparams);
		}
		#endregion

		#region Send Request
		private void RequestPAY8GetCates()
		{
			PAY8_Response response = null;
			if (response != null)
			{
				PAY8Handle(response);
				return;
			}
			DataListener listener = new DataListener(PAY8HandleResponse);
			PAY8_Request request = new PAY8_Request
			{
				SenderId = listener.GetHashCode(),
			};
			NetworkConnector.SendOperation(request, listener);
		}

		/// <summary>
		/// Requires payCatesDicts to hold an entry for curIAPState, since its Id and PayType go
		/// into the request when nothing is cached.
		/// </summary>
		private void RequestPAY12GetRatio()
		{
			PAY12_Response response = null;
			if (responseDicts.ContainsKey(curIAPState))
			{
				response = responseDicts[curIAPState];
			}

			if (response != null)
			{
				PAY12Handle(response);
				return;
			}
			// The tab is copied into a local for the callback, so a reply is filed under the tab
			// that asked for it even if the user has switched tabs meanwhile.
			IAPRatioTab requestTab = curIAPState;
			DataListener listener = new DataListener((coderun, data) => PAY12HandleResponse(requestTab, coderun, data));
			PAY12_Request request = new PAY12_Request
			{
				Id = payCatesDicts[curIAPState].Id,
				PayType = Convert.ToInt32(payCatesDicts[curIAPState].PayType),
				SenderId = listener.GetHashCode(),
			};
			NetworkConnector.SendOperation(request, listener);
		}
		#endregion

		#region Handle Response
		private void PAY8HandleResponse(string coderun, Dictionary<byte, object> data)
		{
			if (!isOpenning)
			{
				return;
			}
			PAY8_Response response = new PAY8_Response(data);
			// A non-zero error code closes the panel through the view, passing the server message.
			if (response.ErrorCode != 0)
			{
				GetDataFailAndClose(response.ErrorMsg);
				return;
			}
			PAY8Handle(response);
		}

		private void PAY8Handle(PAY8_Response pay8Response)
		{
			PAY8_Response.CashInType[] cashInTypes = pay8Response.CashInTypes;
			// PayType 1 maps to NAP_THE, 2 and 3 both to BILLING, 4 to WEB, and other values are
			// skipped. A later entry for the same tab overwrites an earlier one. firstTab is set
			// only by the entry at index 0; for example, types [2, 1] make BILLING the first tab.
			// If index 0 has an unknown type, firstTab keeps its previous value.
			for (int i = 0; i < cashInTypes.Length; i++)
			{
				int payType = Convert.ToInt32(cashInTypes[i].PayType);
				switch (payType)
				{
					case 1:
						payCatesDicts[IAPRatioTab.NAP_THE] = cashInTypes[i];
						if (i == 0)
						{
							firstTab = IAPRatioTab.NAP_THE;
						}
						break;

					case 2:
						payCatesDicts[IAPRatioTab.BILLING] = cashInTypes[i];
						if (i == 0)
						{
							firstTab = IAPRatioTab.BILLING;
						}
						break;

					case 3:
						payCatesDicts[IAPRatioTab.BILLING] = cashInTypes[i];
						if (i == 0)
						{
							firstTab = IAPRatioTab.BILLING;
						}
						break;

					case 4:
						payCatesDicts[IAPRatioTab.WEB] = cashInTypes[i];
						if (i == 0)
						{
							firstTab = IAPRatioTab.WEB;
						}
						break;

					default:
						break;
				}
			}

			// The view gets the full cash-in list, including types that map to no tab.
			UpdateCateTabs(pay8Response);
			ChangeToTab(firstTab);
		}

		private void PAY12HandleResponse(IAPRatioTab tab, string coderun, Dictionary<byte, object> data)
		{
			if (!isOpenning)
			{
				return;
			}
			PAY12_Response response = new PAY12_Response(data);
			if (response.ErrorCode != 0)
			{
				GetDataFailAndClose(response.ErrorMsg);
				return;
			}
			// The response is cached even when the user has left that tab, but it is drawn only if
			// the tab is still current.
			responseDicts[tab] = response;
			if (tab == curIAPState)
			{
				PAY12Handle(response);
			}
		}

		private void PAY12Handle(PAY12_Response pay12Response)
		{
			// Hides the loading indicator that EnterToTab showed.
			ShowLoading(false);
			UpdateRatioData(pay12Response.CardInfos);
		}
		#endregion
	}
}
