/*
 * Turns level-up pushes from the server into a UI update. StartController subscribes this
 * controller to pushes in the "GME" group. HandlePush then converts only the "GME12" push into a
 * "ShowLevelUp" call on the view, carrying the game id and the new level. OnDestroy drops the
 * subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using Model.Helper;
using GameProtocol.GME;
using Controller;
using Model.Object;

namespace Controller
{
    public class LevelUpController : UIController
    {
        public LevelUpController()
            : base()
        {

        }
        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            RegisterPushController("GME", this);
        }

        public override void HandleNetworkMessage(Model.Broadcast.MessageType Type, System.Object Msg)
        {
            base.HandleNetworkMessage(Type, Msg);
        }

        /// <summary>
        /// Codes other than "GME12" are ignored, so the base handler is not reached for them.
        /// </summary>
        public override void HandlePush(string coderun, Dictionary<byte, System.Object> Data)
        {
            if (coderun.Equals("GME12"))
            {
                GME12_HandlerPush(coderun, Data);
                return;
            }
        }

        /// <summary>
        /// The dictionary keys "GameId" and "Level" are the names LevelUpViewScript.IEShowLevelUp
        /// reads. "ShowLevelUp" matches the updater that view registers.
        /// </summary>
        private void GME12_HandlerPush(string coderun, Dictionary<byte, System.Object> data)
        {
            GME12_Push _Push = new GME12_Push(data);
            Dictionary<string, System.Object> paramms = new Dictionary<string, object>();
            paramms.Add("GameId", _Push.GameId);
            paramms.Add("Level", _Push.Level);
            View.OnUpdateUI("ShowLevelUp", paramms);
        }

        public override void OnDestroy(Dictionary<string, System.Object> param)
        {
            RemovePushController(GameConfig.RequestCode.GME, this);
        }


    }
}
