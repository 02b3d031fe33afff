using System;
using System.Collections.Generic;
using Controller;
using Model.Helper;
using Model.Listener;
using GameProtocol.PAY;
using UnityEngine;
using static Model.Helper.ClientHelper;
using System.Collections;

public class PanelIAPController : UIController
{
	public enum LobbyIAPTab
	{
		BILLING = 1,
		NAP_THE = 2,
		WEB = 3,
		HISTORY = 4
	}
	public enum BillingTab
	{
		GOLD = 1,
		SILVER = 2,
		EXCHANGE = 3,
	}

	LobbyIAPTab curIAPState = 0;
	BillingTab curBillingTab;
	string curProvider = string.Empty;
	String billingCateID;

	private GameProtocol.PAY.PAY1_Response pay1Response;
	private PAY2_Response pay2Response;
	private Dictionary<string, PAY2_Response> providerCardsChargingResponse;

	int billingType; // dung de xac dinh mua bang gold hay mua bang sliver
	bool isOpening; // chong call response khi chua mo
	
	public override void StartController(Model.Interface.IView view)
	{
		providerCardsChargingResponse = new Dictionary<string, PAY2_Response>();
		base.StartController(view);

		RegisterEventHandler(Open);
		RegisterEventHandler(Close);
		RegisterEventHandler(StartLoadingData);
		RegisterEventHandler(ChangeToTab);
		RegisterEventHandler(ChangeToBillingTab);
		RegisterEventHandler(ChangeToProviderTab);

		RegisterEventHandler(ResetData);

		RegisterEventHandler(ExchangeGoldToSilver);
		RegisterEventHandler(PurchaseByNapThe);
		RegisterEventHandler(GoogleCharging);
		RegisterEventHandler(AppStoreCharging);
	}

	//----Tab Functions----
	private void EnterToTab(LobbyIAPTab state)
	{
		ActiveTab(state);
		switch (state)
		{
			case LobbyIAPTab.BILLING:
				Debug.Log("Billing");
				RequestPay2GetBillingList();
				break;
			case LobbyIAPTab.NAP_THE:
				Debug.Log("Nap The");
				ShowLoading(true);
				RequestPay1GetProviders();
				break;
			case LobbyIAPTab.WEB:
				Debug.Log("Web");
				break;
			case LobbyIAPTab.HISTORY:
				Debug.Log("History");
				ShowLoading(true);
				RequestPay9GetHistory();
				break;
		}
	}

	private void ExitToTab(LobbyIAPTab state)
	{
		DeactiveTab(state);
		switch (state)
		{
			case LobbyIAPTab.BILLING:
				break;
			case LobbyIAPTab.NAP_THE:
				break;
			case LobbyIAPTab.WEB:
				break;
			case LobbyIAPTab.HISTORY:
				break;
		}
	}

	private void ChangeToTab(LobbyIAPTab nextState)
	{

		if (curIAPState != nextState)
		{
			ExitToTab(curIAPState);
			curIAPState = nextState;
			EnterToTab(curIAPState);
		}
	}

	private void EnterBillingTab(BillingTab state)
	{
		ActiveBillingTab(state);
		switch (state)
		{
			case BillingTab.GOLD:
				Debug.Log("GOLD BILLING");
				break;
			case BillingTab.SILVER:
				break;
			case BillingTab.EXCHANGE:
				break;
		}
	}
	private void ExitBillingTab(BillingTab state)
	{
		DeactiveBillingTab(state);
		switch (state)
		{
			case BillingTab.GOLD:
				break;
			case BillingTab.SILVER:
				break;
			case BillingTab.EXCHANGE:
				break;
		}
	}
	private void ChangeToBillingTab(BillingTab nextState)
	{
		if (curBillingTab != nextState)
		{
			ExitBillingTab(curBillingTab);
			curBillingTab = nextState;
			EnterBillingTab(curBillingTab);
		}
		else
		{
			curBillingTab = nextState;
			EnterBillingTab(curBillingTab);
		}
	}

	private void EnterProviderTab(string providerID)
	{
		Debug.Log("EnterProviderTab: " + providerID);
		ActiveProviderTab(providerID);
		RequestPay2GetCardChargingList(providerID);
	}
	private void ExitProviderTab(string providerID)
	{
		Debug.Log("ExitProviderTab: " + providerID);
		if(!string.IsNullOrEmpty(providerID))
		{
			DeactiveProviderTab(providerID);
		}
	}
	private void ChangeToProviderTab(string providerID)
	{
		if (!curProvider.Equals(providerID))
		{
			ExitProviderTab(curProvider);
			curProvider = providerID;
			EnterProviderTab(providerID);
		}
		else
		{
			ShowLoading(false);
		}
	}
	
	//----Event Function----
	void Open(Dictionary<string, object> ctrlparams)
	{
		isOpening = true;
	}
	void Close(Dictionary<string, object> ctrlparams)
	{
		isOpening = false;
	}
	void StartLoadingData(Dictionary<string, object> ctrlparams)
	{
		Debug.Log("StartLoadingData");
		RequestPAY0GetIAPCates();
	}
	void ChangeToTab(Dictionary<string, object> ctrlparams)
	{
		int tabValue = (int)ctrlparams["index"];
		switch (tabValue)
		{
			case 0:
				ChangeToTab(LobbyIAPTab.BILLING);
				break;
			case 1:
				ChangeToTab(LobbyIAPTab.NAP_THE);
				break;
			case 2:
				ChangeToTab(LobbyIAPTab.WEB);
				break;
			case 3:
				ChangeToTab(LobbyIAPTab.HISTORY);
				break;

		}
	}
	void ChangeToBillingTab(Dictionary<string, object> ctrlparams)
	{
		BillingTab tab = (BillingTab)((int)ctrlparams["tab"]);
		ChangeToBillingTab(tab);
		switch (tab)
		{
			case BillingTab.GOLD:
				break;
			case BillingTab.SILVER:
				break;
			case BillingTab.EXCHANGE:
				break;
		}
	}
	void ChangeToProviderTab(Dictionary<string, object> ctrlparams)
	{
		string providerID = (string)ctrlparams["providerID"];
		ChangeToProviderTab(providerID);
	}


	void ResetData(Dictionary<string, object> ctrlparams)
	{
		Debug.Log("Reset Data");
		curProvider = string.Empty;
		curIAPState = 0;
		pay1Response = null;
		pay2Response = null;
		providerCardsChargingResponse.Clear();
	}

	void ExchangeGoldToSilver(Dictionary<string, object> ctrlparams)
	{
		long gold = (long)ctrlparams["gold"];
		RequestPay11Exchange(gold);
	}
	void PurchaseByNapThe(Dictionary<string, object> ctrlparams)
	{
		string cardCode = (string)ctrlparams["cardCode"];
		string cardSeri = (string)ctrlparams["cardSeri"];
		int cashType = (int)ctrlparams["cashType"];

		RequestPay4CardCharging(curProvider, cardCode, cardSeri, cashType);
	}
	void GoogleCharging(Dictionary<string, object> ctrlparams)
	{
		string signature = (string)ctrlparams["signature"];
		string signedData = (string)ctrlparams["signedData"];
		int cashType = (int)ctrlparams["cashType"];
		RequestPay6GoogleCharging(signature, signedData, cashType);
	}
	void AppStoreCharging(Dictionary<string, object> ctrlparams)
	{
		string productId = (string)ctrlparams["productId"];
		string receiptData = (string)ctrlparams["receipt-data"];
		int quantity = (int)ctrlparams["quantity"];
		string transactionId = (string)ctrlparams["transaction_id"];
		string purchaseDate = (string)ctrlparams["purchase_date"];
		int cashType = (int)ctrlparams["cashType"];
		RequestPay7AppstoreCharging(productId, receiptData, quantity, transactionId, purchaseDate, cashType);
	}

	//---- UpdateUI ----
	void GetDataFailAndClose(string msg)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("msg", msg);
		View.OnUpdateUI("GetDataFailAndClose", updateDict);
	}
	void GetDataFail(string msg)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("msg", msg);
		View.OnUpdateUI("GetDataFail", updateDict);
	}
	void ExchangeFail(string msg)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("msg", msg);
		View.OnUpdateUI("ExchangeFail", updateDict);
	}

	void ShowUI()
	{
		View.OnUpdateUI("ShowUI", null);
	}
	void ShowLoading(bool isShow)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("isShow", isShow);
		View.OnUpdateUI("ShowLoadingProcess", updateDict);
	}

	void UpdateCateTabs(PAY0_Response.InfoPayCate[] payCates)
	{
		var dict = new Dictionary<string, object>();
		dict.Add("payCates", payCates);
		View.OnUpdateUI("UpdateCateTabs", dict);
	}

	private void UpdateBillingTabs()
	{
	}

	void UpdateNoData()
	{
		View.OnUpdateUI("UpdateNoData", null);
	}

	void ActiveTab(LobbyIAPTab tab)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("tab", tab);
		View.OnUpdateUI("ActiveTab", updateDict);
	}
	void DeactiveTab(LobbyIAPTab tab)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("tab", tab);
		View.OnUpdateUI("DeactiveTab", updateDict);
	}

	void ActiveBillingTab(BillingTab tab)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("tab", tab);
		View.OnUpdateUI("ActiveBillingTab", updateDict);
	}

	void DeactiveBillingTab(BillingTab tab)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("tab", tab);
		View.OnUpdateUI("DeactiveBillingTab", updateDict);
	}

	void UpdateHistoryData(PAY9_Response.Record[] records)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("records", records);
		View.OnUpdateUI("UpdateHistoryData", updateDict);
	}

	void UpdateConversionRate(int conversionRate)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("conversionRate", conversionRate);
		View.OnUpdateUI("UpdateConversionRate", updateDict);
	}

	void UpdateBillingData(PAY2_Response.Package[] package)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("package", package);
		View.OnUpdateUI("UpdateBillingData", updateDict);
	}
	void ShowSuccess(string msg)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("msg", msg);
		View.OnUpdateUI("ShowSuccess", updateDict);
	}

	void ExchangeSuccess(long gold, long silver, string msg)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("gold", gold);
		updateDict.Add("silver", silver);
		updateDict.Add("msg", msg);
		View.OnUpdateUI("ExchangeSuccess", updateDict);
	}

	void UpdateProvidersTab(GameProtocol.PAY.PAY1_Response.InfoPay[] pays)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("pays", pays);
		View.OnUpdateUI("UpdateProvidersTab", updateDict);
	}
	void ActiveProviderTab(string providerID)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("providerID", providerID);
		View.OnUpdateUI("ActiveProviderTab", updateDict);
	}
	void DeactiveProviderTab(string providerID)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("providerID", providerID);
		View.OnUpdateUI("DeactiveProviderTab", updateDict);
	}
	void UpdateCardChargingContent(string providerID, PAY2_Response.Package[] packages)
	{
		var updateDict = new Dictionary<string, object>();
		updateDict.Add("providerID", providerID);
		updateDict.Add("packages", packages);
		View.OnUpdateUI("UpdateCardChargingContent", updateDict);
	}
	#region REQUEST API
	void RequestPAY0GetIAPCates()
	{
		PAY0_Response payResponse = null;
		if (payResponse != null)
		{
			PAY0Handle(payResponse);
		}
		else
		{
			DataListener listener = new DataListener(PAY0HandleResponse);
			PAY0_Request request = new PAY0_Request();
			request.SenderId = listener.GetHashCode();

			Network.NetworkConnector.SendOperation(request, listener);
		}
	}

	void RequestPay1GetProviders()
	{
		// Check neu da cache do thi dung luon
		if (pay1Response != null)
		{
			PAY1GetProvidersHandle(pay1Response);
		}
		else
		{
			DataListener listener = new DataListener(PAY1GetProvidersHandleResponse);
			PAY1_Request request = new PAY1_Request();
			request.Type = 0;
			request.SenderId = listener.GetHashCode();

			Network.NetworkConnector.SendOperation(request, listener);
		}
	}

	void RequestPay2GetBillingList()
	{
		if (pay2Response != null)
		{
			PAY2BillingListHandle(pay2Response);
		}
		else
		{
			DataListener listener = new DataListener(PAY2BillingListHandleResponse);
			PAY2_Request request = new PAY2_Request();	

			request.Id = billingCateID;
			request.Type = billingType;
			request.SenderId = listener.GetHashCode();

			Network.NetworkConnector.SendOperation(request, listener);
		}
	}

	void RequestPay2GetCardChargingList(string providerID)
	{
		Debug.Log("RequestPay2GetCardChargingList ProviderID:" + providerID);
		if (providerCardsChargingResponse.ContainsKey(providerID))
		{
			if (providerCardsChargingResponse[providerID] != null)
			{
				PAY2GetCardChargingListHandle(providerCardsChargingResponse[providerID]);
			}
		}
		else
		{
			DataListener listener = new DataListener((coderun, data) => PAY2GetCardChargingListHandleResponse(providerID, coderun, data));
			PAY2_Request request = new PAY2_Request();
			
			request.Id = providerID;
			request.Type = 1;
			request.SenderId = listener.GetHashCode();
			
			Network.NetworkConnector.SendOperation(request, listener);
		}
	}

	void RequestPay4CardCharging(string providerID, string cardNumber, string seri, int cashType)
	{
		Debug.Log("RequestPay4Card: " + providerID + ", cashType: " + cashType);
		DataListener listener = new DataListener(PAY4HandleResponse);
		PAY4_Request request = new PAY4_Request();						
		
		request.CashType = cashType;
		request.MethodId = providerID;
		request.CardNumber = cardNumber;
		request.Seri = seri;
		request.SenderId = listener.GetHashCode();
		
		Network.NetworkConnector.SendOperation(request, listener);
	}

	void RequestPay6GoogleCharging(string signature, string signedData, int cashType)
	{
		DataListener listener = new DataListener(PAY6HandleResponse);
		PAY6_Request request = new PAY6_Request();						
		
		request.CashType = cashType;
		request.Signature = signature;
		request.SignedData = signedData; 
		request.SenderId = listener.GetHashCode();
		
		Network.NetworkConnector.SendOperation(request, listener);
	}
	void RequestPay7AppstoreCharging(string pID, string rData, int quantity, string transactionID, string pDate, int cashType)
	{
		DataListener listener = new DataListener(PAY7HandleResponse);
		PAY7_Request request = new PAY7_Request();

		request.ProductId = pID;
		request.ReceiptData = rData;
		request.Quantity = quantity;
		request.TransactionId = transactionID;
		request.PurchaseDate = pDate;

		request.CashType = cashType;
		request.SenderId = listener.GetHashCode();
		
		Network.NetworkConnector.SendOperation(request, listener);
	}

	void RequestPay9GetHistory()
	{
		PAY9_Response.Record[] histories = null;
		if (histories != null)
		{
			PAY9Handle(histories);
		}
		else
		{
			DataListener listener = new DataListener(PAY9HandleResponse);
			PAY9_Request request = new PAY9_Request();								
			request.Username = ClientHelper.UserInfo.UNAME;
			request.SenderId = listener.GetHashCode();						
						
			Network.NetworkConnector.SendOperation(request, listener);
		}
	}
	/// <summary>
	/// Exchange Gold To Silver
	/// </summary>
	/// <param name="gold">Gold.</param>
	void RequestPay11Exchange(long gold)
	{
		DataListener listener = new DataListener(PAY11HandleResponse);
		PAY11_Request request = new PAY11_Request();						
		
		request.CashGold = gold;
		request.SenderId = listener.GetHashCode();
		
		Network.NetworkConnector.SendOperation(request, listener);
	}
	#endregion

	#region RESPONSE API
	void PAY0HandleResponse(string coderun, Dictionary<byte, object> data)
	{
		if (!isOpening)
			return;

		PAY0_Response payResponse = new PAY0_Response(data);
		if (payResponse.ErrorCode != 0)
		{
			GetDataFailAndClose(payResponse.ErrorMsg);
			return;
		}
		PAY0Handle(payResponse);
	}

	void PAY0Handle(PAY0_Response pay0Response)
	{
		PAY0_Response.InfoPayCate[] pays = pay0Response.Pays;
		for (int i = 0; i < pays.Length; i++)
		{
			// Bill Silver
			if (pays[i].Type == 2 || pays[i].Type == 3)
			{
				billingType = pays[i].Type;
				billingCateID = pays[i].cId;
			}
		}
		ShowUI();
		UpdateCateTabs(pays); // update lai Tab Active
		UpdateConversionRate(pay0Response.ConversionRate);
		ChangeToTab(LobbyIAPTab.BILLING); //Requet API listPay cua Tab Bill
		if (billingCateID != null)
		{
			RequestPay2GetBillingList();
		}	
	}

	void PAY1GetProvidersHandleResponse(string coderun, Dictionary<byte, object> data)
	{
		if (!isOpening)
			return;

		PAY1_Response payResponse = new PAY1_Response(data);

		if (payResponse.ErrorCode != 0)
		{
			GetDataFailAndClose(payResponse.ErrorMsg);
			return;
		}

		pay1Response = payResponse;
		PAY1GetProvidersHandle(pay1Response);
	}

	void PAY1GetProvidersHandle(PAY1_Response pay1Response)
	{
		UpdateProvidersTab(pay1Response.pays);
		if (pay1Response.pays.Length > 0)
		{
			ChangeToProviderTab(pay1Response.pays[0].Id);
		}
		else
		{
			ChangeToProviderTab(string.Empty);
		}
	}

	void PAY2BillingListHandleResponse(string coderun, Dictionary<byte, object> data)
	{
		if (!isOpening)
			return;

		PAY2_Response payResponse = new PAY2_Response(data);
		if (payResponse.ErrorCode != 0)
		{
			GetDataFailAndClose(payResponse.ErrorMsg);
			return;
		}

		pay2Response = payResponse;
		PAY2BillingListHandle(payResponse);
	}

	void PAY2BillingListHandle(PAY2_Response pay2Response)
	{
		Debug.Log("PAY2BillingListHandle");
		ShowLoading(false);	
		UpdateBillingData(pay2Response.Packages);
		ChangeToBillingTab(BillingTab.SILVER);
	}


	void PAY2GetCardChargingListHandleResponse(string providerID, string coderun, Dictionary<byte, object> data)
	{
		if (!isOpening)
			return;

		PAY2_Response payResponse = new PAY2_Response(data);
		if (payResponse.ErrorCode != 0)
		{
			GetDataFailAndClose(payResponse.ErrorMsg);
			return;
		}

		providerCardsChargingResponse[providerID] = payResponse;
		if (providerID == curProvider)
		{
			PAY2GetCardChargingListHandle(payResponse);
		}
	}

	void PAY2GetCardChargingListHandle(PAY2_Response pay2CardsChargingResponse)
	{
		UpdateCardChargingContent(curProvider, pay2CardsChargingResponse.Packages);
	}

	//Nap qua the cao
	void PAY4HandleResponse(string coderun, Dictionary<byte, object> data)
	{
		if (!isOpening)
			return;
		
		PAY4_Response payResponse = new PAY4_Response(data);
		if (payResponse.ErrorCode != 0)
		{
			GetDataFail(payResponse.ErrorMsg);
			return;
		}
		ShowSuccess(payResponse.ErrorMsg);

		MonoBehaviourHelper.Instance.ExecuteIEnumerator(
			CacheUserInfoIE(ClientHelper.UserInfo.UNAME,
			                ClientHelper.UserInfo.DISPLAY_NAME,
			                ClientHelper.UserInfo.PASSWORD,
			                ClientHelper.UserInfo.SESSION,
			                ClientHelper.UserInfo.LOGIN_TYPE,
			                payResponse.CashGold,
			                payResponse.CashSilver));
		View.OnUpdateUI("UpdateUserCashAfterBuyCash", null);
	}

	//Google Charging
	void PAY6HandleResponse(string coderun, Dictionary<byte, object> data)
	{
		if (!isOpening)
			return;
		
		PAY6_Response payResponse = new PAY6_Response(data);
		if (payResponse.ErrorCode != 0)
		{
			GetDataFailAndClose(payResponse.ErrorMsg);
			return;
		}
		ShowSuccess(payResponse.ErrorMsg);
		MonoBehaviourHelper.Instance.ExecuteIEnumerator(
			CacheUserInfoIE(ClientHelper.UserInfo.UNAME,
			                ClientHelper.UserInfo.DISPLAY_NAME,
			                ClientHelper.UserInfo.PASSWORD,
			                ClientHelper.UserInfo.SESSION,
			                ClientHelper.UserInfo.LOGIN_TYPE,
			                payResponse.CashGold,
			                payResponse.CashSilver));
	}
	//IPhone Charging
	void PAY7HandleResponse(string coderun, Dictionary<byte, object> data)
	{
		if (!isOpening)
			return;
		
		PAY7_Response payResponse = new PAY7_Response(data);
		if (payResponse.ErrorCode != 0)
		{
			GetDataFailAndClose(payResponse.ErrorMsg);
			return;
		}
		ShowSuccess(payResponse.ErrorMsg);
		MonoBehaviourHelper.Instance.ExecuteIEnumerator(
			CacheUserInfoIE(ClientHelper.UserInfo.UNAME,
			                ClientHelper.UserInfo.DISPLAY_NAME,
			                ClientHelper.UserInfo.PASSWORD,
			                ClientHelper.UserInfo.SESSION,
			                ClientHelper.UserInfo.LOGIN_TYPE,
			                payResponse.CashGold,
			                payResponse.CashSilver));
	}

	void PAY9HandleResponse(string coderun, Dictionary<byte, object> data)
	{
		if (!isOpening)
			return;
		
		PAY9_Response response = new PAY9_Response(data);
		if (response.ErrorCode != 0)
		{
			GetDataFailAndClose(response.ErrorMsg);
			return;
		}
		
		PAY9Handle(response.PaymentHistories);
	}

	void PAY9Handle(PAY9_Response.Record[] records)
	{
		ShowLoading(false);
		UpdateHistoryData(records);
	}

	void PAY11HandleResponse(string coderun, Dictionary<byte, object> data)
	{
		if (!isOpening)
			return;

		PAY11_Response payResponse = new PAY11_Response(data);
		if (payResponse.ErrorCode != 0)
		{
			ExchangeFail(payResponse.ErrorMsg);
			return;
		}

		MonoBehaviourHelper.Instance.ExecuteIEnumerator(
			CacheUserInfoIE(ClientHelper.UserInfo.UNAME,
		                ClientHelper.UserInfo.DISPLAY_NAME,
		                ClientHelper.UserInfo.PASSWORD,
		                ClientHelper.UserInfo.SESSION,
		                ClientHelper.UserInfo.LOGIN_TYPE,
		                payResponse.CashGold,
		                payResponse.CashSilver));
		ExchangeSuccess(payResponse.CashGold, payResponse.CashSilver, payResponse.ErrorMsg);
	}

	IEnumerator CacheUserInfoIE(string uname, string displayName,  string pass, string session, Model.Helper.ClientHelper.UserInfo.LoginType type, long cashGold, long cashSilver)
	{
		Model.Helper.ClientHelper.UserInfo.SetUserInfo(uname, displayName, pass, session, type, cashGold, cashSilver);
		yield return null;
	}

	#endregion
}
