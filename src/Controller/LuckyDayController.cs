/*
 * Drives the lucky-spin screen: it loads the wheel's prizes, the spin price and the user's
 * remaining spins, runs spins and buys extra spins, and pushes each result to the view through
 * named OnUpdateUI calls. The view triggers the handlers registered in StartController. Each
 * network path shows a loading overlay and sends a request whose DataListener calls the matching
 * reply handler, which hides the overlay and clears Sent. Sent keeps one request at a time, and
 * ResetSent lets the view clear it without a reply. Balances from spin and buy replies are stored
 * in GoldCoin and SilverCoin, so SpinComplete, when the view calls it, can push them together with
 * the spin count.
 */
using UnityEngine;
using System.Collections.Generic;
using Model.Listener;
using Model.Helper;
using System;

namespace Controller
{
    public class LuckyDayController : UIController
    {
        /// <summary>
        /// Prize list from the last load reply; each entry's position is the "index" sent with its
        /// "UpdatePrize".
        /// </summary>
        private GameProtocol.EVN.EVN1_Response.SpinData[] SpinDatas;
        private bool Sent = false;
        /// <summary>
        /// -1 until the first load reply; spin and buy replies overwrite it with the server's
        /// count, and UpdateSpinNumber with the view's.
        /// </summary>
        private int RemainSpin = -1;
        /// <summary>
        /// Silver price of one extra spin. While it is -1, every price comparison marks the buy
        /// button active for any balance of -1 or more.
        /// </summary>
        private long SpinPrice = -1;
        /// <summary>
        /// Balances from the last spin or buy reply, -1 until one arrives; SpinComplete and the buy
        /// reply's button check use these rather than ClientHelper.UserInfo.
        /// </summary>
        private long GoldCoin = -1;
        private long SilverCoin = -1;

        public LuckyDayController() : base()
        {
            
        }
        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            RegisterEventHandler(GetLuckDayEVN1);
            RegisterEventHandler(Spin);
            RegisterEventHandler(BuySpinEVN11);
            RegisterEventHandler(SpinComplete);
            RegisterEventHandler(ResetSent);
            RegisterEventHandler(CheckMoneyToShowBuySpin);
            RegisterEventHandler(UpdateSpinNumber);
        }
        /// <summary>
        /// Shows the overlay and requests the lucky-day data for the current user; ignored while
        /// another request is pending.
        /// </summary>
        private void GetLuckDayEVN1(Dictionary<string, object> param)
        {
            if (Sent)
                return;
            Dictionary<string, object> showloading = new Dictionary<string, object>();
            showloading.Add("is_show", true);
            showloading.Add("from_main", true);
            View.OnUpdateUI("ShowOrHideLoading", showloading);
            DataListener listener = new DataListener(EVN1GetLuckyDayHandler);
            GameProtocol.EVN.EVN1_Request request = new GameProtocol.EVN.EVN1_Request
            {
                SenderId = listener.GetHashCode(),

                Username = ClientHelper.UserInfo.UNAME,

            };
            Network.NetworkConnector.SendOperation(request, listener);
            Sent = true;
        }

        /// <summary>
        /// On success it stores the count, prizes and price, then sends the price, one
        /// "UpdatePrize" per prize, the buy button state, the remaining count and the
        /// ClientHelper.UserInfo balances; on failure it shows the server text. Sent is cleared in
        /// both cases.
        /// </summary>
        private void EVN1GetLuckyDayHandler(string coderun, Dictionary<byte, object> data)
        {
            Dictionary<string, object> showloading = new Dictionary<string, object>();
            showloading.Add("is_show", false);
            showloading.Add("from_main", false);
            View.OnUpdateUI("ShowOrHideLoading", showloading);
            GameProtocol.EVN.EVN1_Response response = new GameProtocol.EVN.EVN1_Response(data);
            if (response.ErrorCode == (int)ErrorResponse.Success)
            {
                RemainSpin = response.NumSpin;
                SpinDatas = response.SpinDatas;
                SpinPrice = response.CashBuySpin;
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("price", SpinPrice);
                View.OnUpdateUI("UpdateSpinPrice", param);
                for (int i = 0; i < SpinDatas.Length; i++)
                {
                    GameProtocol.EVN.EVN1_Response.SpinData spin = SpinDatas[i];
                    param = new Dictionary<string, object>();
                    param.Add("index", i);
                    param.Add("prize_type", spin.Type);
                    param.Add("name", spin.Name);
                    param.Add("amount", spin.Value);
                    View.OnUpdateUI("UpdatePrize", param);
                }

                param = new Dictionary<string, object>();
                param.Add("from_main", false);
                // Active when the user's silver covers the price; for example, a price of 500 with
                // 400 silver disables the button, and with 500 silver enables it.
                if (SpinPrice > ClientHelper.UserInfo.CASH_SILVER)
                {
                    param.Add("is_active", false);
                }
                else
                {
                    param.Add("is_active", true);
                }
                View.OnUpdateUI("UpdateBuySpinButton", param);

                param = new Dictionary<string, object>();
                param.Add("spin", RemainSpin);
                param.Add("from_main", false);
                View.OnUpdateUI("UpdateRemainSpin", param);

                param = new Dictionary<string, object>();
                param.Add("gold", ClientHelper.UserInfo.CASH_GOLD);
                param.Add("silver", ClientHelper.UserInfo.CASH_SILVER);
                param.Add("from_main", false);
                View.OnUpdateUI("UpdateCoin", param);
            }
            else
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("msg", response.ErrorMsg);
                View.OnUpdateUI("ShowMessage", param);
            }
            Sent = false;
        }

        /// <summary>
        /// Starts one spin under the Sent guard; the request carries only the SenderId.
        /// </summary>
        private void Spin(Dictionary<string, object> param)
        {
            if (Sent)
                return;
            Sent = true;
            Dictionary<string, object> showloading = new Dictionary<string, object>();
            showloading.Add("is_show", true);
            showloading.Add("from_main", true);
            View.OnUpdateUI("ShowOrHideLoading", showloading);
            DataListener listener = new DataListener(EVN12UserSpinHandle);
            GameProtocol.EVN.EVN12_Request request = new GameProtocol.EVN.EVN12_Request
            {
                SenderId = listener.GetHashCode(),

            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        /// <summary>
        /// Spin reply: stores balances and the new server count, sends the result to the view, then
        /// a displayed count that can differ from the stored one.
        /// </summary>
        private void EVN12UserSpinHandle(string coderun, Dictionary<byte, object> data)
        {
            Dictionary<string, object> showloading = new Dictionary<string, object>();
            showloading.Add("is_show", false);
            showloading.Add("from_main", false);
            View.OnUpdateUI("ShowOrHideLoading", showloading);
            GameProtocol.EVN.EVN12_Response response = new GameProtocol.EVN.EVN12_Response(data);
            if (response.ErrorCode == (int)ErrorResponse.Success)
            {
                long silver_cash = response.SilverCash;
                SilverCoin = silver_cash;
                long gold_cash = response.GoldCash;
                GoldCoin = gold_cash;
                int oldSpin = RemainSpin;
                RemainSpin = response.NumSpin;
                int result = response.Result;
                int resultType = response.ResultType;
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("result", result);
                param.Add("result_type", resultType);
                View.OnUpdateUI("UserSpin", param);
                // Result type 0 shows the old count minus one, any other type shows the server
                // count. For example, with 3 before and 4 from the server, type 0 shows 2 and
                // another type shows 4; a negative value is shown as 0.
                if (resultType == 0)
                {
                    oldSpin--;
                }
                else
                {
                    oldSpin = RemainSpin;
                }
                param = new Dictionary<string, object>();
                param.Add("spin", oldSpin >= 0 ? oldSpin : 0);
                param.Add("from_main", false);
                View.OnUpdateUI("UpdateRemainSpin", param);
                param = new Dictionary<string, object>();
                // A delta of -1 is sent for every successful spin, whatever the result type.
                param.Add("delta", -1);
                View.OnUpdateUI("RemainSpinChange", param);
            }
            else
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("msg", response.ErrorMsg);
                View.OnUpdateUI("ShowMessage", param);
            }
            Sent = false;
        }

        /// <summary>
        /// Buys exactly one spin (SpinBuy is fixed at 1) under the Sent guard; the reply goes to
        /// EVN11BuySpinHandler.
        /// </summary>
        private void BuySpinEVN11(Dictionary<string, object> param)
        {
            if (Sent)
                return;
            Sent = true;
            Dictionary<string, object> showloading = new Dictionary<string, object>();
            showloading.Add("is_show", true);
            showloading.Add("from_main", true);
            View.OnUpdateUI("ShowOrHideLoading", showloading);
            DataListener listener = new DataListener(EVN11BuySpinHandler);
            GameProtocol.EVN.EVN11_Request request = new GameProtocol.EVN.EVN11_Request
            {
                SenderId = listener.GetHashCode(),
                SpinBuy = 1
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        /// <summary>
        /// On success the new balances go out both as "UpdateCoin" and as "UpdateCoinToLobby", the
        /// count is replaced, and the buy button is tested against the returned silver rather than
        /// ClientHelper.UserInfo.
        /// </summary>
        private void EVN11BuySpinHandler(string coderun, Dictionary<byte, object> data)
        {
            Dictionary<string, object> showloading = new Dictionary<string, object>();
            showloading.Add("is_show", false);
            showloading.Add("from_main", false);
            View.OnUpdateUI("ShowOrHideLoading", showloading);
            GameProtocol.EVN.EVN11_Response response = new GameProtocol.EVN.EVN11_Response(data);
            if (response.ErrorCode == (int)ErrorResponse.Success)
            {
                long silver_cash = response.SilverCash;
                SilverCoin = silver_cash;
                long gold_cash = response.GoldCash;
                GoldCoin = gold_cash;
                RemainSpin = response.NumSpin;
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("gold", gold_cash);
                param.Add("silver", silver_cash);
                param.Add("from_main", false);
                View.OnUpdateUI("UpdateCoin", param);
                View.OnUpdateUI("UpdateCoinToLobby", param);
                param = new Dictionary<string, object>();
                param.Add("spin", RemainSpin);
                param.Add("from_main", false);
                View.OnUpdateUI("UpdateRemainSpin", param);
                View.OnUpdateUI("BuySpinEffect", null);
                param = new Dictionary<string, object>();
                param.Add("from_main", false);
                if (SpinPrice > SilverCoin)
                {
                    param.Add("is_active", false);
                }
                else
                {
                    param.Add("is_active", true);
                }
                View.OnUpdateUI("UpdateBuySpinButton", param);
            }
            else
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("msg", response.ErrorMsg);
                View.OnUpdateUI("ShowMessage", param);
            }
            Sent = false;
        }

        /// <summary>
        /// Pushes the balances and count stored by the last spin or buy reply, with from_main true.
        /// The count is floored at 0, but before any such reply both balances go out as -1.
        /// </summary>
        void SpinComplete(Dictionary<string, object> data)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("gold", GoldCoin);
            param.Add("silver", SilverCoin);
            param.Add("from_main", true);
            View.OnUpdateUI("UpdateCoin", param);
            View.OnUpdateUI("UpdateCoinToLobby", param);
            param = new Dictionary<string, object>();
            param.Add("spin", RemainSpin >= 0 ? RemainSpin : 0);
            param.Add("from_main", true);
            View.OnUpdateUI("UpdateRemainSpin", param);
            param = new Dictionary<string, object>();
            param.Add("from_main", true);
            if (SpinPrice > SilverCoin)
            {
                param.Add("is_active", false);
            }
            else
            {
                param.Add("is_active", true);
            }
            View.OnUpdateUI("UpdateBuySpinButton", param);
        }

        /// <summary>
        /// Lets the view release the request guard without waiting for a reply.
        /// </summary>
        void ResetSent(Dictionary<string, object> data)
        {
            Sent = false;
        }

        /// <summary>
        /// Re-tests the buy button against ClientHelper.UserInfo silver, using the same rule as the
        /// load handler.
        /// </summary>
        void CheckMoneyToShowBuySpin(Dictionary<string, object> param)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("from_main", true);
            if (SpinPrice > ClientHelper.UserInfo.CASH_SILVER)
            {
                data.Add("is_active", false);
            }
            else
            {
                data.Add("is_active", true);
            }
            View.OnUpdateUI("UpdateBuySpinButton", data);
        }

        /// <summary>
        /// Takes the view's total (param["total_spin"] must hold an int) as the new count and shows
        /// it without the floor at 0.
        /// </summary>
        void UpdateSpinNumber(Dictionary<string, object> param)
        {
            RemainSpin = (int)param["total_spin"];
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add("from_main", true);
            data.Add("spin", RemainSpin);
            View.OnUpdateUI("UpdateRemainSpin", data);
        }

    }
}
