/*
 * Shows server short messages as a counting-down alert popup. Awake starts an
 * MSGMinus1ShortMessageController and registers ShowShortMessage. Each update is queued through
 * RunViewScript, and the popup is shown with the message and its countdown.
 */
using System.Collections;
using System.Collections.Generic;
using Controller;
using Model.Object;
using UnityEngine;

namespace View
{
    public class MSGMinus1ShorMessageViewScript : ViewScript
    {
        public MSGMinus1ShorMessageViewScript()
        {
        }


        public void Awake()
        {
            Controller = new MSGMinus1ShortMessageController();
            Controller.StartController(this);
            RegisterUpdater(ShowShortMessage);
        }

        void ShowShortMessage(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd on_thread = new OnIEnumeratorEnd();
            IEnumeratorS thread = new IEnumeratorS(ShowShortMessageThread(param, on_thread), on_thread);
            RunViewScript(thread);
        }

        IEnumerator ShowShortMessageThread(Dictionary<string, object> param, OnIEnumeratorEnd onend)
        {
            string msg = (string)param["msg"];
            // The cast requires the controller's "time_out" value to be a boxed int.
            int time_out = (int)param["time_out"];
            PopupViewScript popup = PopupViewScript.GetInstance();
            // Returns without showing anything when no popup instance is available.
            if (popup == null) yield break;
            popup.ShowAlertPopup(msg: msg, count_down_time: time_out);
            yield return null;
            onend.OnEnd(this);
        }
    }
}
