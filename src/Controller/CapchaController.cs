/*
 * Asks the game server for a captcha image link and forwards the outcome to the view.
 * StartController registers SendLGI9 as an event handler. SendLGI9 sends an LGI9 request tagged
 * with its listener's hash code, and the response handler passes either the error message or the
 * URL to the view.
 */
using System.Collections.Generic;
using Controller;
using Model.Interface;

namespace Controller
{
    public class CapchaController : UIController
    {
        public CapchaController()
        {
        }

        public override void StartController(IView view)
        {
            base.StartController(view);
            RegisterEventHandler(SendLGI9);
        }

        public void SendLGI9(Dictionary<string, object> param)
        {
            var lGI9Listener = new Model.Listener.DataListener(LGI9HandleResponse);
            var request = new GameProtocol.LGI.LGI9_Request {
                SenderId = lGI9Listener.GetHashCode(),
            };

            Network.NetworkConnector.SendOperation(request, lGI9Listener);
        }

        void LGI9HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            var response = new GameProtocol.LGI.LGI9_Response(data);
            // Any non-zero ErrorCode goes to the view as "UpdateCapchaError" with a "msg" entry
            // and stops; only a zero code sends the URL as "UpdateCapchaURL" with a "url" entry.
            if (response.ErrorCode != 0) {
           	 UpdateCaptchaError(response.ErrorMsg);
                return;
            }
            UpdateCaptchaURL(response.CaptchaUrl);
        }

        void UpdateCaptchaError(string msg)
        {
            var param = new Dictionary<string, object>();
            param.Add("msg", msg);
            this.View.OnUpdateUI("UpdateCapchaError", param);
        }

        void UpdateCaptchaURL(string url)
        {
            var param = new Dictionary<string, object>();
            param.Add("url", url);
            this.View.OnUpdateUI("UpdateCapchaURL", param);
        }
    }
}
