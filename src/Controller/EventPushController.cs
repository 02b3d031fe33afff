/*
 * Listens for EVN and ACC pushes. Each push goes to the base handler first; after that, EVN0 and
 * ACC15 are only logged as errors and other codes get no further handling.
 */
namespace Controller
{
    using GameProtocol;
    using Model.Interface;
    using System.Collections.Generic;
    using UnityEngine;

    public class EventPushController : UIController
    {
        public override void HandlePush(string coderun, Dictionary<byte, object> Data)
        {
            base.HandlePush(coderun, Data);
            switch (coderun)
            {
                case "EVN0":
                    Debug.LogError("HANDLE EVN0");
                    break;

                case "ACC15":
                    Debug.LogError("HANDLE ACC");
                    break;
            }
        }

        public override void StartController(IView view)
        {
            base.StartController(view);
            base.RegisterPushController("EVN", this);
            base.RegisterPushController("ACC", this);
        }
    }
}
