/*
 * Keeps the footer's online-user count and gold balance current. A view event sends a CMN1
 * request, and StartController also registers with PushInvoker for the CMN and SBI codes, so
 * server pushes arrive in HandlePush. A CMN1 reply and a CMN1 push go through the same handler.
 * SBI6 pushes update the stored gold and the view only when they concern the logged-in user.
 */
using Model.Broadcast;
using Model.Helper;
using GameProtocol;
using GameProtocol.CMN;
using Model.Invoker;
using Model.Interface;
using System.Collections.Generic;
using System;
using Model.Listener;
using Network;
using Utilities;
using System.Collections;
using GameProtocol.SBI;

namespace Controller
{
    public class FooterController : UIController
    {
        public static readonly string TAG = "FooterController";
        public FooterController() { }

        public override void StartController(IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(SendClientCMN1));
            PushInvoker.Instance.RegisterController(GameConfig.RequestCode.CMN, this);
            PushInvoker.Instance.RegisterController(GameConfig.RequestCode.SBI, this);
        }

        public override void HandleNetworkMessage(MessageType Type, object Msg)
        {
            base.HandleNetworkMessage(Type, Msg);
            Logger.Log(TAG, "HandleNetworkMessage: type = " + Type);
            if (Type == MessageType.Ready)
                return;
        }

        /// <summary>
        /// coderun is compared exactly; pushes with other codes are ignored.
        /// </summary>
        public override void HandlePush(string coderun, Dictionary<byte, object> Data)
        {
            if (coderun.Equals("CMN1"))
            {
                CMN1HandleResponse(coderun, Data);
            }
            if (coderun.Equals("SBI6"))
            {
                SBI6HandleResponse(coderun, Data);
            }
        }

        private void SendClientCMN1(Dictionary<string, object> param)
        {
            // Any exception while building or sending the request is swallowed, so a failed send
            // gives no UI update.
            try
            {
                DataListener mListener = new DataListener(new HandleResponse(CMN1HandleResponse));
                CMN1_Request info = new CMN1_Request
                {
                    SenderId = mListener.GetHashCode()
                };
                NetworkConnector.SendOperation(info, mListener);
            }
            catch (Exception) { }
        }

        private void CMN1HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response CMN1");
            CMN1_Response response = new CMN1_Response(data);

            Dictionary<string, object> param = new Dictionary<string, object>();
            // Only the CCU count is passed to the view.
            param.Add("CCU", response.CCU);

            View.OnUpdateUI("ViewUserOnline", param);
        }

        private void SBI6HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response CMN1");
            SBI6_Push response = new SBI6_Push(data);

            // Pushes for other usernames are dropped.
            if (response.Username == ClientHelper.UserInfo.UNAME)
            {
                // Gold is written to ClientHelper.UserInfo inside an iterator handed to
                // MonoBehaviourHelper; silver is only passed to the view.
                MonoBehaviourHelper.Instance.ExecuteIEnumerator(ShowResulftSBI6(response.CashGold));
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("CashGold", response.CashGold);
                param.Add("CashSilver", response.CashSilver);
                View.OnUpdateUI("SBI6Push", param);
            }
        }

        private IEnumerator ShowResulftSBI6(long cash)
        {
            ClientHelper.UserInfo.CASH_GOLD = cash;
            yield return null;
        }

        /// <summary>
        /// Removes the two push registrations made in StartController.
        /// </summary>
        public override void OnDestroy(Dictionary<string, object> param)
        {
            RemovePushController(GameConfig.RequestCode.CMN, this);
            RemovePushController(GameConfig.RequestCode.SBI, this);
        }
    }
}
