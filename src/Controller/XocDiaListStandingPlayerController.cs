/*
 * When the view raises its event, requests the list of players in a standing slot with an SBI30
 * request and passes the returned players to the view.
 */
using Model.Helper;
using System;
using System.Collections.Generic;

namespace Controller
{
    public class XocDiaListStandingPlayerController : UIController
    {
        public XocDiaListStandingPlayerController()
        {

        }

        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(SBI30_XODGetListStandingPlayer));
        }

        private void SBI30_XODGetListStandingPlayer(Dictionary<string, object> param)
        {
            // param["id"] must be a boxed int. It is cast to the DEFAULT_STANDING_PLAYERS enum,
            // and ToString below sends that member's name, or the number as text if no member has
            // that value.
            BettingController.DEFAULT_STANDING_PLAYERS slot =
                (BettingController.DEFAULT_STANDING_PLAYERS)((int)param["id"]);
            Model.Listener.DataListener sbi30_listener =
            new Model.Listener.DataListener(new Model.Listener.HandleResponse(SBI30_XODHandleResponse));
            GameProtocol.XOD.SBI30_XOD_Request sbi30_send =
                new GameProtocol.XOD.SBI30_XOD_Request
                {
                    SenderId = sbi30_listener.GetHashCode(),
                    ViewSlotId = slot.ToString()
                };
            Network.NetworkConnector.SendOperation(sbi30_send, sbi30_listener);
        }

        private void SBI30_XODHandleResponse(string coderun, Dictionary<byte, object> data)
        {
            GameProtocol.XOD.SBI30_XOD_Response sbi30_response =
                new GameProtocol.XOD.SBI30_XOD_Response(data);
            Dictionary<string, object> paramUpdateUser = new Dictionary<string, object>();
            paramUpdateUser.Add("players", sbi30_response.Players);
            // The players value is passed through unchanged for the view to render.
            View.OnUpdateUI("ShowListStandingPlayer",paramUpdateUser);
        }
    }
}
