/*
 * Listens for server pushes in the GME group and handles one code, GME21, by storing the pushed
 * silver cash on the shared user info and asking the view to show a money popup with the bonus,
 * duration, cash and message. StartController registers the controller after base setup, and
 * OnDestroy unregisters it after base teardown.
 */
using UnityEngine;
using System.Collections.Generic;
using Model.Invoker;
using GameProtocol.GME;

namespace Controller
{
    public class EventController : UIController
    {
        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);

            RegisterPushController("GME", this);
        }

        public override void HandlePush(string coderun, Dictionary<byte, object> data)
        {
            switch (coderun)
            {
                case "GME21":
                    GME21_Push packet21 = new GME21_Push(data);
                    // The balance is stored before the view is notified, so the stored cash
                    // already matches what the popup shows.
                    Model.Helper.ClientHelper.UserInfo.CASH_SILVER = packet21.Cash;
                    Dictionary<string, object> ht21 = new Dictionary<string, object>();
                    ht21.Add("money", packet21.Bonus);
                    ht21.Add("time", packet21.Duration);
                    ht21.Add("cash", packet21.Cash);
                    ht21.Add("msg", packet21.Message);
                    View.OnUpdateUI("ShowMoney", ht21);
                    break;
            }
        }

        public override void OnDestroy(Dictionary<string, object> param)
        {
            base.OnDestroy(param);
            PushInvoker.Instance.UnRegisterController(Model.Helper.GameConfig.RequestCode.GME, this);
        }
    }
}
