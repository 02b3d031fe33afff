/*
 * Fills a single chat line: it sets the message label's width, then writes the user name in an
 * NGUI color tag followed by the message.
 */
using Model;
using Model.Helper;
using SimpleJSON;
using UnityEngine;

namespace View
{
    public class InfoItemChatScript : ViewScript
    {
        public UILabel lblMessage;

        void Start()
        {
            
        }

        public void UpdateChatInfo(string userName, string msg, int _width)
        {
            lblMessage.width = _width;
            if (lblMessage != null)
            {
                lblMessage.text = "[d94d4f]" + userName + ":[-] " + msg;
            }
        }
    }
}
