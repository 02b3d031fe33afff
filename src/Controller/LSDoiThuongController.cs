using System.Collections.Generic;
using GameProtocol.COU;
using GameProtocol.PRX;
using Model.Helper;
using Model.Interface;
using Model.Listener;
using Utilities;

namespace Controller
{
    /// <summary>
    /// Exchange history controller (lich su doi thuong): the history's categories (PRX112), the
    /// requests of a category (PRX113) and the cancel of a request (COU1).
    /// </summary>
    public class LSDoiThuongController : UIController
    {
        private readonly string TAG = "LSDoiThuongController";

        public override void StartController(IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(PRX112LSDoiThuong_Request));
            RegisterEventHandler(new EventHandler(PRX113LSRecord_Request));
            RegisterEventHandler(new EventHandler(COU1CancelHistory_Request));
        }

        #region PRX112
        private void PRX112LSDoiThuong_Request(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(PRX112HandleResponse);
            PRX_ExHistory_Request request = new PRX_ExHistory_Request
            {
                Path = LinkFixHelper.linkPRX112,
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void PRX112HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX112");
            PRX_ExHistory_Response response = new PRX_ExHistory_Response(data);

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("code", response.ErrorCode);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "PRX112: " + response.ErrorMsg);
                param.Add("message", response.ErrorMsg);
            }
            else
            {
                param.Add("listCate", response.ExchangeCates ?? new ExchangeCate[0]);
            }
            View.OnUpdateUI("GetQueryListCate", param);
        }
        #endregion

        #region PRX113
        private void PRX113LSRecord_Request(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(PRX113HandleResponse);
            PRX_CashoutHistory_Request request = new PRX_CashoutHistory_Request
            {
                Path = (string)param["url"],
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void PRX113HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX113");
            PRX_CashoutHistory_Response response = new PRX_CashoutHistory_Response(data);

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("code", response.ErrorCode);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "PRX113: " + response.ErrorMsg);
                param.Add("message", response.ErrorMsg);
            }
            else
            {
                List<PRX_CashoutHistory_Response.ExItemHistory> items = new List<PRX_CashoutHistory_Response.ExItemHistory>();
                if (response.ExItemHistorys != null)
                {
                    items.AddRange(response.ExItemHistorys);
                }
                param.Add("listItems", items);
            }
            View.OnUpdateUI("GetQueryRecords", param);
        }
        #endregion

        #region COU1
        private void COU1CancelHistory_Request(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(COU1HandleResponse);
            COU1_Request request = new COU1_Request
            {
                RequestId = (int)param["requestID"],
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void COU1HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response COU1");
            COU1_Response response = new COU1_Response(data);

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("code", response.ErrorCode);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "COU1: " + response.ErrorMsg);
                param.Add("message", response.ErrorMsg);
            }
            else
            {
                param.Add("cashGold", response.Cash);
            }
            View.OnUpdateUI("GetCancelResponse", param);
        }
        #endregion
    }
}
