/*
 * One row of the reward-history list, holding a card code, serial and carrier. Its cash-in button
 * asks for confirmation and then sends two network requests: a COU4 request carrying RequestId,
 * and a PAY4 request that redeems the card into gold. Each request gets its own listener, and that
 * listener's hash code is used as the sender id. The PAY4 reply goes to a coroutine that updates
 * the row, hides the shared loading effect on LSDoiThuongView, shows the server message and pushes
 * the new gold and silver balances into UserInfo and the footer. The COU4 reply is only logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using View;
using GameProtocol;
using GameProtocol.PAY;
using GameProtocol.COU;
using Model.Helper;
using static Model.Helper.ClientHelper;
using Model.Listener;

/// <summary>
/// Lich su doi thuong item 
/// </summary>
public class LSDoiThuongRecord : MonoBehaviour {

    public UILabel TimeLb;
    public UILabel CardTypeLb;
    public UILabel CardInfoLb;
    public UILabel CardResultLb;
    public UITexture CardTypeTx;
    public GameObject CancelBtn;
    public GameObject CashInBtn;
    public GameObject Line;

    [HideInInspector]
    public string Code = string.Empty;
    [HideInInspector]
    public string Seri = string.Empty;
    [HideInInspector]
    public string Carrier = "Viettel";

    private static OnButtonClick _okProcess;

    [HideInInspector]
    public int RequestId = -1;

    /// <summary>
    /// nút nạp tiền
    /// </summary>
    public void CashIn()
    {        
        // Confirming runs PurchaseByNapThe. Cancelling only hides the loading effect, which covers
        // a case where it was left showing.
        PopupViewScript.GetInstance().ShowFullPopup(
            LangHelper.GetText("quick_cash_out_history"),
            new OnButtonClick(PurchaseByNapThe),
            new OnButtonClick(()=>
            {
                LSDoiThuongView.Instance.LoadingEffect.SetActive(false);
            }),
            "quick_cash_out_history_ok",
            "quick_cash_out_history_cancel");
    }
    /// <summary>
    /// nạp thẻ điện thoại
    /// </summary>
    private void PurchaseByNapThe()
    {
        // Only the first space-separated word of Carrier becomes the method id, so "A B C" gives
        // "A". The limit of 2 keeps the split to at most two pieces.
        string methodId = Carrier.Split(new[] { ' ' }, 2)[0];
        string cardNumber = Code;
        string seri = Seri;
        int cashType = 0; // ve GOLD

        // Each listener's hash code doubles as the SenderId of its request, so the listener object
        // has to be the same one passed to SendOperation.
        DataListener pay4Listener = new DataListener(PAY4HandleResponse);
        int senderId_pay4 = pay4Listener.GetHashCode();
        PAY4_Request pay4Request = new PAY4_Request
        {
            CashType = cashType,
            MethodId = methodId,
            CardNumber = cardNumber,
            Seri = seri,
            SenderId = senderId_pay4
        };

        DataListener cou4Listener = new DataListener(COU4HandleResponse);
        int senderId_cou4 = cou4Listener.GetHashCode();
        COU4_Request cou4Request = new COU4_Request
        {
            RequestId = RequestId,
            SenderId = senderId_cou4
        };

        // COU4 is sent first, then PAY4, and then the loading effect is shown; only the PAY4
        // handler hides it again.
        Network.NetworkConnector.SendOperation(cou4Request, cou4Listener);

        Network.NetworkConnector.SendOperation(pay4Request, pay4Listener);

        LSDoiThuongView.Instance.LoadingEffect.SetActive(true);
		}
    /// <summary>
    /// xử lý phản hồi
    /// </summary>
    private void PAY4HandleResponse(string coderun, Dictionary<byte, System.Object> data)
    {
        var Response = new PAY4_Response(data);
        // The UI work is handed to a coroutine through MonoBehaviourHelper instead of being done
        // inside the network callback.
        MonoBehaviourHelper.Instance.ExecuteIEnumerator(pay4PostHandler(Response));
    }

    private void COU4HandleResponse(string coderun, Dictionary<byte, System.Object> data)
    {
        var Response = new COU4_Response(data);
        Debug.Log("COU4 response: " + Response.ErrorMsg);
    }

    private IEnumerator pay4PostHandler(PAY4_Response response)
    {
        // Waits one frame before touching any widgets.
        yield return 0;
        // The cash-in button stays visible only when ErrorCode is nonzero, so a failed redemption
        // can be tried again from this row.
        CashInBtn.SetActive(response.ErrorCode != 0);
        LSDoiThuongView.Instance.LoadingEffect.SetActive(false);
        if (response.ErrorCode != 0)
        {
            PopupViewScript.GetInstance().ShowAlertPopup(
                response.ErrorMsg);
            yield break;
        }
        CardResultLb.gameObject.SetActive(true);
        CardResultLb.text = LangHelper.GetText("quick_cash_out_history_done");
        PopupViewScript.GetInstance().ShowAlertPopup(
            response.ErrorMsg);
        // Every stored user field is passed back unchanged; only the gold and silver balances are
        // replaced with the values from the reply.
        UserInfo.SetUserInfo(UserInfo.UNAME, UserInfo.DISPLAY_NAME,
            UserInfo.PASSWORD, UserInfo.SESSION, UserInfo.LOGIN_TYPE,
            response.CashGold, response.CashSilver);
        FooterViewScript.Instance.UpdateMoneyUser(response.CashGold, response.CashSilver);

    }
}
