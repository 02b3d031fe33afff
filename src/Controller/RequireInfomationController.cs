/*
 * Drives a popup that asks the player for a missing display name or phone number when the server
 * pushes a request. It checks the typed text and sends it back in an ACC1 request. StartController
 * registers the view event handlers and the ACC and MSG push routes, and HandlePush dispatches
 * each push code to a private handler. ACC15 and ACC16 pushes set current_type to 1 (phone) or 0
 * (name) and reset is_validated; ConfirmAction and ClosePopup then read current_type to decide
 * which ACC1 field to fill. is_validated blocks further submissions from the moment a request is
 * sent until a failure reply or a new ACC15 or ACC16 push clears it.
 */
using Model.Helper;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Model.Listener;

namespace Controller
{
    public class RequireInfomationController : UIController
    {
        private Dictionary<string, object> content_list;
        /// <summary>
        /// True once an ACC1 request has been sent for the current popup; while it is true,
        /// ConfirmAction ignores every confirm.
        /// </summary>
        private bool is_validated;
        /// <summary>
        /// Set only by EnableHandler; the ACC15, ACC16 and EVN0 handlers check it before doing
        /// their work.
        /// </summary>
        private bool can_handle;

        public RequireInfomationController()
        {

        }

        /// <summary>
        /// StartController registers only the ACC and MSG routes, so EVN pushes do not reach
        /// HandlePush until RegisterEVN0 adds that route; OnDestroy removes all three.
        /// </summary>
        public override void StartController(Model.Interface.IView view)
        {
            base.StartController(view);
            content_list = new Dictionary<string, object>();
            RegisterEventHandler(new EventHandler(ConfirmAction));
            RegisterEventHandler(new EventHandler(ClosePopup));
            RegisterEventHandler(new EventHandler(RegisterEVN0));
            RegisterEventHandler(new EventHandler(EnableHandler));
            RegisterPushController("ACC", this);
            RegisterPushController("MSG", this);
        }

        public override void HandlePush(string coderun, System.Collections.Generic.Dictionary<byte, object> Data)
        {
            // Any code not listed here falls through with no action, including EVN codes other
            // than EVN0 and EVN1.
            switch (coderun)
            {
                case "ACC15":
                    ACC15Handler(Data);
                    break;
                case "ACC16":
                    ACC16Handler(Data);
                    break;
                case "EVN0":
                    EVN0Handler(Data);
                    break;
                case "EVN1":
                    Debug.Log("CATCH EVN1");
                    break;
                case "MSG-1":
                    MSGMinus1Handler(Data);
                    break;
            }
        }

        /// <summary>
        /// Stays -1 until the first ACC15 or ACC16 push; while it is -1, ConfirmAction and
        /// ClosePopup do nothing, because they act only on 0 or 1.
        /// </summary>
        private int current_type = -1;

        private void ACC15Handler(Dictionary<byte, object> data)
        {
            // The loop exits on its first pass if can_handle is already true; otherwise it runs
            // all 300001 iterations without yielding. The push is handled afterwards either way.
            for(int i =0;i <= 300000; i++)
            {
                if (can_handle)
                {
                    break;
                }
            }
            GameProtocol.ACC.ACC15_Push response = new GameProtocol.ACC.ACC15_Push(data);
            Dictionary<string, object> paramPopup = new Dictionary<string, object>();
            // Type 1 marks the popup as a phone request, so ConfirmAction checks the text as a
            // phone number.
            current_type = 1;
            paramPopup.Add("type", 1);
            paramPopup.Add("content", response.Message);
            paramPopup.Add("from_main", false);
            View.OnUpdateUI("OpenPopup", paramPopup);
            Debug.LogError("ACC15");
            // Cleared so that a fresh submission is accepted even if an earlier request left
            // is_validated true.
            is_validated = false;
        }

        private void ACC16Handler(Dictionary<byte, object> data)
        {
            for (int i = 0; i <= 300000; i++)
            {
                if (can_handle)
                {
                    break;
                }
            }
            GameProtocol.ACC.ACC16_Push response = new GameProtocol.ACC.ACC16_Push(data);
            Dictionary<string, object> paramPopup = new Dictionary<string, object>();
            // Type 0 marks the popup as a display-name request, so ConfirmAction checks the text
            // length.
            current_type = 0;
            paramPopup.Add("type", 0);
            paramPopup.Add("content", response.Message);
            paramPopup.Add("from_main", false);
            View.OnUpdateUI("OpenPopup", paramPopup);
            Debug.LogError("ACC16");
            is_validated = false;
        }

        private void EVN0Handler(Dictionary<byte, object> data)
        {
            for (int i = 0; i <= 300000; i++)
            {
                if (can_handle)
                {
                    break;
                }
            }
            GameProtocol.EVN.EVN0_Push response = new GameProtocol.EVN.EVN0_Push(data);
            Dictionary<string, object> paramPopup = null;
            // Type 1 opens the lucky-day view and type 4 opens the seven-day view; any other type
            // opens nothing.
            switch (response.Type)
            {
                case 1:
                    paramPopup = new Dictionary<string, object>();
                    View.OnUpdateUI("OpenLuckyDay", paramPopup);
                    break;
                case 4:
                    paramPopup = new Dictionary<string, object>();
                    paramPopup.Add("from_main", false);
                    View.OnUpdateUI("OpenSevenDay", paramPopup);
                    break;
            }
        }

        /// <summary>
        /// Shows the pushed message text; unlike the ACC and EVN handlers, it does not wait on
        /// can_handle.
        /// </summary>
        private void MSGMinus1Handler(Dictionary<byte, object> data)
        {
            GameProtocol.MSG.MSG_Minus1_Push response = new GameProtocol.MSG.MSG_Minus1_Push(data);
            Dictionary<string, object> paramPopup = new Dictionary<string, object>();
            paramPopup.Add("msg", response.Message);
            View.OnUpdateUI("ShowMessageMSG", paramPopup);
        }

        #region ACC 15,16
        /// <summary>
        /// Expects param to hold a string under "content"; a missing key throws before the
        /// is_validated check is reached.
        /// </summary>
        private void ConfirmAction(Dictionary<string, object> param)
        {
            string content = (string)param["content"];
            // A request is already in flight or has succeeded, so repeated confirms send nothing.
            if (is_validated)
                return;

            if (current_type == 0)
            {
                // Names must be 2 to 20 characters inclusive: "Al" passes, while "A" or a
                // 21-character name shows the length error.
                if (content.Length < 2 || content.Length > 20)
                {
                    Dictionary<string, object> paramShowException = new Dictionary<string, object>();
                    string msg = Model.Helper.LangHelper.GetText("setting_tab_changeinfo_displayname_longerr");
                    paramShowException.Add("msg", msg);
                    View.OnUpdateUI("ShowException", paramShowException);
                    return;
                }
                Dictionary<string, object> paramLoading = new Dictionary<string, object>();
                paramLoading.Add("is_show", true);
                paramLoading.Add("from_main", true);
                View.OnUpdateUI("ShowLoading", paramLoading);
                // The listener's hash code doubles as the request's SenderId, which ties the reply
                // to ACC1ResponseHanlder.
                Model.Listener.DataListener acc1_listener = new Model.Listener.DataListener(new Model.Listener.HandleResponse(ACC1ResponseHanlder));
                GameProtocol.ACC.ACC1_Request acc1_send = new GameProtocol.ACC.ACC1_Request
                {
                    SenderId = acc1_listener.GetHashCode(),
                    FullName = content
                };
                Network.NetworkConnector.SendOperation(acc1_send, acc1_listener);
                // Set only after the send, so an input error above leaves the popup open for
                // another try.
                is_validated = true;
            }
            else if (current_type == 1)
            {
                if (content == null || content == String.Empty)
                {
                    Dictionary<string, object> paramShowException = new Dictionary<string, object>();
                    string msg = Model.Helper.LangHelper.GetText("phone_error_none");
                    paramShowException.Add("msg", msg);
                    View.OnUpdateUI("ShowException", paramShowException);
                    return;
                }
                // The pattern needs a leading + or digit followed by 8 to 12 digits, so 9 to 13
                // characters in total. For example, "0912345678" (0 then nine digits) and
                // "+84912345678" pass, while "12345678" (1 then seven digits) fails.
                if (!Regex.IsMatch(content, "^([+]|\\d){1}([0-9]{8,12})$"))
                {
                    Dictionary<string, object> paramShowException = new Dictionary<string, object>();
                    string msg = Model.Helper.LangHelper.GetText("setting_phoneerr");
                    paramShowException.Add("msg", msg);
                    View.OnUpdateUI("ShowException", paramShowException);
                    return;
                }
                Dictionary<string, object> paramLoading = new Dictionary<string, object>();
                paramLoading.Add("is_show", true);
                paramLoading.Add("from_main", true);
                View.OnUpdateUI("ShowLoading", paramLoading);
                Model.Listener.DataListener acc1_listener = new Model.Listener.DataListener(new Model.Listener.HandleResponse(ACC1ResponseHanlder));
                GameProtocol.ACC.ACC1_Request acc1_send = new GameProtocol.ACC.ACC1_Request
                {
                    SenderId = acc1_listener.GetHashCode(),
                    Phone = content
                };
                Network.NetworkConnector.SendOperation(acc1_send, acc1_listener);
                is_validated = true;
            }
        }

        /// <summary>
        /// Hides the loading indicator first, so it disappears on both success and failure.
        /// </summary>
        private void ACC1ResponseHanlder(string coderun, Dictionary<byte, object> data)
        {
            Dictionary<string, object> paramLoading = new Dictionary<string, object>();
            paramLoading.Add("is_show", false);
            paramLoading.Add("from_main", false);
            View.OnUpdateUI("ShowLoading", paramLoading);

            GameProtocol.ACC.ACC1_Response response = new GameProtocol.ACC.ACC1_Response(data);
            // On success is_validated stays true, so the popup keeps ignoring confirms until
            // another ACC15 or ACC16 push resets it.
            if (response.ErrorCode == 0)
            {
                Debug.Log("NHAN ACC1 THANH CONG");
                string user_full_name = response.FullName;
                Dictionary<string, object> paramUpdateUser = new Dictionary<string, object>();
                paramUpdateUser.Add("full_name", user_full_name);
                View.OnUpdateUI("UpdateUserInformation", paramUpdateUser);
            }
            else
            {
                // Clearing the flag lets the player correct the value and confirm again.
                is_validated = false;
            }
        }

        /// <summary>
        /// Answers a dismissed popup by sending an ACC1 request with the matching field set to an
        /// empty string. Its listener callback does nothing, so the reply is ignored.
        /// </summary>
        private void ClosePopup(Dictionary<string, object> data)
        {
            Debug.Log("TYPE : " + current_type);
            if (current_type == 0)
            {
                Model.Listener.DataListener acc1_listener = new Model.Listener.DataListener(new Model.Listener.HandleResponse((string coderun, Dictionary<byte, object> data_in) => {; }));
                GameProtocol.ACC.ACC1_Request acc1_send = new GameProtocol.ACC.ACC1_Request
                {
                    SenderId = acc1_listener.GetHashCode(),
                    FullName = string.Empty
                };
                Network.NetworkConnector.SendOperation(acc1_send, acc1_listener);
            }
            else if (current_type == 1)
            {
                Model.Listener.DataListener acc1_listener = new Model.Listener.DataListener(new Model.Listener.HandleResponse((string coderun, Dictionary<byte, object> data_in) => {; }));
                GameProtocol.ACC.ACC1_Request acc1_send = new GameProtocol.ACC.ACC1_Request
                {
                    SenderId = acc1_listener.GetHashCode(),
                    Phone = string.Empty
                };
                Network.NetworkConnector.SendOperation(acc1_send, acc1_listener);
            }
        }

        #endregion

        #region Event

        /// <summary>
        /// Routes EVN pushes to this controller from now on; OnDestroy removes the route.
        /// </summary>
        private void RegisterEVN0(Dictionary<string,object> param)
        {
            RegisterPushController("EVN", this);
        }

        /// <summary>
        /// Once set, it stays true for the controller's lifetime; nothing in this class resets it.
        /// </summary>
        private void EnableHandler(Dictionary<string, object> param)
        {
            can_handle = true;
        }
        #endregion

        public override void OnDestroy(Dictionary<string, object> param)
        {
           
            // After the base cleanup, the ACC, EVN and MSG routes are removed so later pushes no
            // longer reach this controller.
            base.OnDestroy(param);
            RemovePushController("ACC", this);
            RemovePushController("EVN", this);
            RemovePushController("MSG", this);
        }
    }
}
