using System.Collections.Generic;
using GameProtocol.LGI;
using Model.Interface;
using Model.Listener;
using Utilities;

namespace Controller
{
    /// <summary>
    /// Dropdown menu controller: tells the server that the player logs out (LGI1). The view leaves
    /// for the login scene by itself, so the reply is only logged.
    /// </summary>
    public class DropdownMenuController : UIController
    {
        private readonly string TAG = "DropdownMenuController";

        public override void StartController(IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(LGI1Logout_Request));
        }

        #region LGI1
        private void LGI1Logout_Request(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(LGI1HandleResponse);
            LGI1_Request request = new LGI1_Request
            {
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void LGI1HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            LGI1_Response response = new LGI1_Response(data);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "LGI1: " + response.ErrorMsg);
            }
            else
            {
                Logger.Log(TAG, "Response LGI1: logged out");
            }
        }
        #endregion
    }
}
