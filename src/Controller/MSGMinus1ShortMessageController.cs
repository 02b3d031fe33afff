/*
 * Forwards server short-message pushes to the view as a timed alert. The controller subscribes to
 * the "MSG" push group on start. It lets the base class see every push, and turns only "MSG-1"
 * into a "ShowShortMessage" update carrying the text and a countdown in seconds.
 */
using System.Collections.Generic;
using GameProtocol.MSG;
using Model;
using Model.Broadcast;
using Model.Helper;
using Controller;
using Model.Object;

namespace Controller
{
    public class MSGMinus1ShortMessageController : UIController
    {
        public MSGMinus1ShortMessageController()
        {
        }

        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            RegisterPushController("MSG", this);
        }

        public override void HandlePush(string coderun, Dictionary<byte, object> Data)
        {
            // The base handler runs before the code switch, so it sees every push code, including
            // the ones ignored here.
            base.HandlePush(coderun, Data);
            switch (coderun)
            {
                case "MSG-1":
                    ShortMessage(Data);
                    break;
            }
        }

        void ShortMessage(Dictionary<byte, object> data)
        {
            MSG_Minus1_Push push = new MSG_Minus1_Push(data);
            // The keys "msg" and "time_out" are the names
            // MSGMinus1ShorMessageViewScript.ShowShortMessageThread casts back to string and int.
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("msg", push.Message);
            param.Add("time_out", push.TimeoutInSeconds);
            View.OnUpdateUI("ShowShortMessage", param);
        }

        public override void OnDestroy(Dictionary<string, object> param)
        {
            // The base cleanup runs first, and then the controller leaves the "MSG" group.
            base.OnDestroy(param);
            RemovePushController("MSG", this);
        }
    }
}
