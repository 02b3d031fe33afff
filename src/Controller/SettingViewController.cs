using System.Collections;
using System.Collections.Generic;
using GameProtocol.ACC;
using Model.Broadcast;
using Model.Helper;
using Model.Interface;
using Model.Listener;
using Utilities;
using View;

namespace Controller
{
    /// <summary>
    /// Setting controller: the player's personal info (ACC0, ACC1), the password (ACC2) and the
    /// header text after a change of language.
    /// </summary>
    public class SettingViewController : UIController
    {
        private readonly string TAG = "SettingViewController";

        /// <summary>
        /// The new password sent with ACC2, saved as the player's password when the server accepts it.
        /// </summary>
        private string newPass;

        public override void StartController(IView view)
        {
            base.StartController(view);
            RegisterEventHandler(new EventHandler(ACC0GetUserInfo_Request));
            RegisterEventHandler(new EventHandler(ACC1ChangeInfo_Request));
            RegisterEventHandler(new EventHandler(ACC2ChangePass_Request));
            BroadcastReceiver.Instance.AddMessenger(MessageCode.APP, this);
        }

        public override void HandleAppMessage(MessageType Type, object Msg)
        {
            if (Type == MessageType.ChangeLanguage)
            {
                // 0: in the lobby, 1: in the login scene.
                int status = (int)Msg;
                if (status == 0)
                {
                    View.OnUpdateUI("ChangeLanguageHeaderText", null);
                }
            }
        }

        #region ACC0
        private void ACC0GetUserInfo_Request(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(ACC0HandleResponse);
            ACC0_Request request = new ACC0_Request
            {
                UserName = (string)param["username"],
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void ACC0HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response ACC0");
            ACC0_Response response = new ACC0_Response(data);

            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("code", response.ErrorCode);
            if (response.ErrorCode != 0)
            {
                Logger.LogError(TAG, "ACC0: " + response.ErrorMsg);
            }
            else
            {
                param.Add("fullname", response.FullName);
                param.Add("phone", response.Phone);
                param.Add("email", response.Email);
            }
            View.OnUpdateUI("GetQueryResponse", param);
        }
        #endregion

        #region ACC1
        private void ACC1ChangeInfo_Request(Dictionary<string, object> param)
        {
            DataListener listener = new DataListener(ACC1HandleResponse);
            ACC1_Request request = new ACC1_Request
            {
                FullName = (string)param["newName"],
                Phone = (string)param["newPhone"],
                Email = (string)param["newMail"],
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void ACC1HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response ACC1");
            ACC1_Response response = new ACC1_Response(data);

            if (response.ErrorCode == 0 && !string.IsNullOrEmpty(response.FullName))
            {
                MonoBehaviourHelper.Instance.ExecuteIEnumerator(UpdateDisplayName(response.FullName));
            }
            SendUpdateResponse(response.ErrorCode, response.ErrorMsg);
        }

        private IEnumerator UpdateDisplayName(string fullName)
        {
            if (!isdestroyed)
            {
                ClientHelper.UserInfo.DISPLAY_NAME = fullName;
                FooterViewScript.Instance.UpdateUserInfo();
            }
            yield return null;
        }
        #endregion

        #region ACC2
        private void ACC2ChangePass_Request(Dictionary<string, object> param)
        {
            newPass = (string)param["newPass"];
            DataListener listener = new DataListener(ACC2HandleResponse);
            ACC2_Request request = new ACC2_Request
            {
                OldPass = (string)param["oldPass"],
                NewPass = newPass,
                SenderId = listener.GetHashCode()
            };
            Network.NetworkConnector.SendOperation(request, listener);
        }

        private void ACC2HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            Logger.Log(TAG, "Response ACC2");
            ACC2_Response response = new ACC2_Response(data);

            if (response.ErrorCode == 0)
            {
                MonoBehaviourHelper.Instance.ExecuteIEnumerator(UpdatePassword(newPass));
            }
            SendUpdateResponse(response.ErrorCode, response.ErrorMsg);
        }

        private IEnumerator UpdatePassword(string password)
        {
            if (!isdestroyed)
            {
                ClientHelper.UserInfo.SetUserInfo(ClientHelper.UserInfo.UNAME, ClientHelper.UserInfo.DISPLAY_NAME,
                    password, ClientHelper.UserInfo.SESSION, ClientHelper.UserInfo.LOGIN_TYPE,
                    ClientHelper.UserInfo.CASH_GOLD, ClientHelper.UserInfo.CASH_SILVER);
            }
            yield return null;
        }
        #endregion

        /// <summary>
        /// Answers an ACC1 or ACC2 with the text to show: the success text, or the server's error.
        /// </summary>
        private void SendUpdateResponse(short code, string errorMsg)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("code", code);
            if (code != 0)
            {
                Logger.LogError(TAG, "Update fail: " + errorMsg);
                param.Add("message", errorMsg);
            }
            else
            {
                param.Add("message", LangHelper.GetText("setting_changeaccsusscess"));
            }
            View.OnUpdateUI("GetUpdateResponse", param);
        }

        #region EVENT HANDLE
        public override void OnDestroy(Dictionary<string, object> param)
        {
            Logger.Log(TAG, "OnDestroy: --------------");
            base.OnDestroy(param);
            BroadcastReceiver.Instance.RemoveMessenger(MessageCode.APP, this);
        }
        #endregion
    }
}
