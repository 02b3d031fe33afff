/*
 * Runs an exchange screen: it fetches the exchange categories, then the items of the first two
 * categories, shows a confirm popup for a chosen item and sends the exchange request. View events
 * registered in StartController call the Send and Click methods. Each network request carries a
 * DataListener whose handler builds a string-keyed dictionary and passes it to View.OnUpdateUI.
 * Categories and the two item lists are kept in fields, so repeat requests are answered from
 * memory until ClearCacheExChange resets them. isCard is set by the last category chosen and
 * decides which cached list CliclItem and SendCOU0 index into, so a category must be selected
 * before an item is clicked or exchanged.
 */
using System.Collections.Generic;
using GameProtocol.PRX;
using Model.Interface;
using Model.Broadcast;
using Model.Listener;
using Model.Invoker;
using Model.Helper;
using Utilities;
using GameProtocol.COU;

namespace Controller
{
    public class ExChangeController : UIController
    {
        /// <summary>
        /// Prefix for every log line this controller writes.
        /// </summary>
        public static readonly string TAG = "ExChangeController";

        /// <summary>
        /// Categories from the last PRX110 response; null means not fetched yet or cleared, and
        /// SendPRX110 treats any non-null value as a cache hit.
        /// </summary>
        private ExchangeCate[] ExchangeCate;
        /// <summary>
        /// Items of category 0, stored only when their response had ErrorCode 0; null forces a new
        /// request.
        /// </summary>
        private ExItem[] ExItemCard;
        /// <summary>
        /// Items of category 1, cached under the same rule as ExItemCard.
        /// </summary>
        private ExItem[] ExItemGift;

        /// <summary>
        /// True after category 0 was selected and false after category 1; it defaults to false, so
        /// before any selection the gift list is used.
        /// </summary>
        private bool isCard;
        /// <summary>
        /// Name of the last selected category, sent back to the view with every ReceivePRX111
        /// update, whether it comes from cache or from the network.
        /// </summary>
        private string strCateName;

        public override void StartController(IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(SendPRX110));
            RegisterEventHandler(new EventHandler(SendPRX111));
            RegisterEventHandler(new EventHandler(SendCOU0));
            RegisterEventHandler(new EventHandler(CliclItem));
            RegisterEventHandler(new EventHandler(ClearCacheExChange));
            // This calls the override below, so the controller is also subscribed to APP
            // broadcasts.
            RegisterMessenger();
        }

        public override void HandleNetworkMessage(MessageType Type, object Msg)
        {
            Logger.Log(TAG, "HandleNetworkMessage: type = " + Type);
            // Ready and every other network message are only logged; nothing else is done with
            // them.
            if (Type == MessageType.Ready)
                return;
        }

        public override void RegisterMessenger()
        {
            base.RegisterMessenger();
            // Subscribes to APP broadcasts so HandleAppMessage gets called; RemoveMessenger undoes
            // it.
            BroadcastReceiver.Instance.AddMessenger(MessageCode.APP, this);
        }

        public override void RemoveMessenger()
        {
            base.RemoveMessenger();
            BroadcastReceiver.Instance.RemoveMessenger(MessageCode.APP, this);
        }

        public override void HandleAppMessage(MessageType Type, object Msg)
        {
            if (Type == MessageType.ChangeLanguage)
            {
                int language = (int)Msg;
            }
        }

        //lay danh muc
        private void SendPRX110(Dictionary<string, object> param)
        {
            // A cached list is re-sent with the same message and key as a fresh response, so the
            // view handles both paths alike.
            if (ExchangeCate != null)
            {
                CallReceivePRX110();
                return;
            }

            DataListener mListener = new DataListener(new HandleResponse(PRX110HanderResponse));
            PRX_EXCHANGECATE_Request info = new PRX_EXCHANGECATE_Request
            {
                Path = LinkFixHelper.linkPRX110,
                SenderId = mListener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(info, mListener);
        }

        private void CallReceivePRX110()
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("ExchangeCates", ExchangeCate);
            View.OnUpdateUI("ReceivePRX110", param);
        }

        private void PRX110HanderResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX_TOPCATE");
            PRX_EXCHANGECATE_Response response = new PRX_EXCHANGECATE_Response(data);

            Dictionary<string, object> param = new Dictionary<string, object>();

            // The categories are cached without checking an error code, unlike the item handlers,
            // so the next SendPRX110 returns this array from memory.
            ExchangeCate = response.ExchangeCates;

            param.Add("ExchangeCates", response.ExchangeCates);
            View.OnUpdateUI("ReceivePRX110", param);
        }

        private void SendPRX111(Dictionary<string, object> param)
        {
            // The index reads ExchangeCate directly, so the categories must already be loaded. The
            // name is stored before branching, so an index other than 0 or 1 still changes
            // strCateName but sends nothing.
            int index = (int)param["index"];
            strCateName = ExchangeCate[index].CateName;
            // Index 0 maps to the card list and index 1 to the gift list; each request uses that
            // category's own Url as its path.
            if (index == 0)
            {
                isCard = true;
                if (ExItemCard != null)
                {
                    CallReceivePRX111(ExItemCard);
                    return;
                }

                DataListener mListener = new DataListener(new HandleResponse(PRX111HanderResponse_Card));
                PRX_ItemsInExCate_Request info = new PRX_ItemsInExCate_Request
                {
                    Path = ExchangeCate[index].Url,
                    SenderId = mListener.GetHashCode()
                };
                Network.NetworkConnector.SendOperation(info, mListener);
            }
            else if (index == 1)
            {
                isCard = false;
                if (ExItemGift != null)
                {
                    CallReceivePRX111(ExItemGift);
                    return;
                }

                DataListener mListener = new DataListener(new HandleResponse(PRX111HanderResponse_Gift));
                PRX_ItemsInExCate_Request info = new PRX_ItemsInExCate_Request
                {
                    Path = ExchangeCate[index].Url,
                    SenderId = mListener.GetHashCode()
                };
                Network.NetworkConnector.SendOperation(info, mListener);
            }
        }

        /// <summary>
        /// On a non-zero ErrorCode nothing is cached, so the next selection asks again, but the
        /// view still gets response.ExItems.
        /// </summary>
        private void PRX111HanderResponse_Card(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX_TOPCATE");
            PRX_ItemsInExCate_Response response = new PRX_ItemsInExCate_Response(data);

            Dictionary<string, object> param = new Dictionary<string, object>();
            if (response.ErrorCode == 0)
            {
                ExItemCard = response.ExItems;
            }
            param.Add("ExItems", response.ExItems);
            param.Add("strCateName", strCateName);
            View.OnUpdateUI("ReceivePRX111", param);
        }

        /// <summary>
        /// Same flow as the card handler, for the gift list.
        /// </summary>
        private void PRX111HanderResponse_Gift(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX_TOPCATE");
            PRX_ItemsInExCate_Response response = new PRX_ItemsInExCate_Response(data);

            Dictionary<string, object> param = new Dictionary<string, object>();

            if (response.ErrorCode == 0)
            {
                ExItemGift = response.ExItems;
            }

            param.Add("ExItems", response.ExItems);
            param.Add("strCateName", strCateName);
            View.OnUpdateUI("ReceivePRX111", param);
        }

        /// <summary>
        /// Cached path: gives the view the same keys as a network response.
        /// </summary>
        private void CallReceivePRX111(ExItem[] ExItem)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("ExItems", ExItem);
            param.Add("strCateName", strCateName);
            View.OnUpdateUI("ReceivePRX111", param);
        }

        /// <summary>
        /// Reads the item at index from the list chosen by isCard. Coin and name are added into the
        /// caller's own dictionary, which is then passed to the view; Dictionary.Add throws if that
        /// dictionary already holds either key.
        /// </summary>
        private void CliclItem(Dictionary<string, object> param)
        {
            int index = (int)param["index"];

            if (isCard)
            {
                Dictionary<string, object> popUp = new Dictionary<string, object>();
                param.Add("coin", ExItemCard[index].PayCoin);
                param.Add("name", ExItemCard[index].Name);
                View.OnUpdateUI("ShowPopUpConfirmExChange", param);
            }
            else
            {
                Dictionary<string, object> popUp = new Dictionary<string, object>();
                param.Add("coin", ExItemGift[index].PayCoin);
                param.Add("name", ExItemGift[index].Name);
                View.OnUpdateUI("ShowPopUpConfirmExChange", param);
            }
        }

        /// <summary>
        /// Sends the Id and PayCoin of the selected item; for example, with isCard true and index 2
        /// it sends ExItemCard[2].Id and ExItemCard[2].PayCoin.
        /// </summary>
        private void SendCOU0(Dictionary<string, object> param)
        {
            int index = (int)param["index"];
            if (isCard)
            {
                DataListener mListener = new DataListener(new HandleResponse(COU0HanderResponse));
                COU0_Request info = new COU0_Request
                {
                    ItemId = ExItemCard[index].Id,
                    Paycoin = ExItemCard[index].PayCoin,
                    SenderId = mListener.GetHashCode()
                };
                Network.NetworkConnector.SendOperation(info, mListener);
            }
            else
            {
                DataListener mListener = new DataListener(new HandleResponse(COU0HanderResponse));
                COU0_Request info = new COU0_Request
                {
                    ItemId = ExItemGift[index].Id,
                    Paycoin = ExItemGift[index].PayCoin,
                    SenderId = mListener.GetHashCode()
                };
                Network.NetworkConnector.SendOperation(info, mListener);
            }
        }

        /// <summary>
        /// Cash, message and code are passed on whatever the ErrorCode is; showing success or
        /// failure is left to the view.
        /// </summary>
        private void COU0HanderResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response PRX_TOPCATE");
            COU0_Response response = new COU0_Response(data);

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("Cash", response.Cash);
            param.Add("ErrorMsg", response.ErrorMsg);
            param.Add("ErrorCode", response.ErrorCode);
            View.OnUpdateUI("ShowCashExChange", param);
        }

        /// <summary>
        /// Drops all three caches so the next requests go to the network; isCard and strCateName
        /// are kept.
        /// </summary>
        private void ClearCacheExChange(Dictionary<string, object> param)
        {
            ExchangeCate = null;
            ExItemCard = null;
            ExItemGift = null;
        }

        public override void OnDestroy(Dictionary<string, object> param)
        {
            Logger.Log(TAG, "OnDestroy: --------------");
            base.OnDestroy(param);
            // Removes the APP subscription after the base teardown has run.
            BroadcastReceiver.Instance.RemoveMessenger(MessageCode.APP, this);
        }
    }
}
