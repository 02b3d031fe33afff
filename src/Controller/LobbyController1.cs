/*
 * Scene controller that adds nothing of its own to starting or destroying the scene. It passes the
 * view to SceneController's StartController and the parameters to its OnDestroy. Its two private
 * methods register no handlers.
 */
using System.Collections.Generic;
using GameProtocol.PAY;
using Model.Broadcast;
using Model.Helper;
using Model.Listener;
using Model.Object;
using Network;
using UnityEngine;

namespace Controller
{
	public class LobbyController1 : SceneController
	{
        public LobbyController1()
        {
        }

        public override void StartController( Model.Interface.IView view )
        {
            base.StartController(view);
           
        }

        private void FakeRequest(Dictionary<string, object> param)
        {
            var CallBack = new DataListener(FakeResponse);
        }

        private void FakeResponse(string coderun, Dictionary<byte, object> data)
        {
            
            
        }        
        
        public override void OnDestroy(Dictionary<string, object> param)
        {
            base.OnDestroy(param);
            
        }
    }

}
