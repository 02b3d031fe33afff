/*
 * Quick-chat button that sends its own label text through the linked chat panel.
 */
using UnityEngine;

namespace View
{
    public class QuickChatInfoView : ViewScript
    {
        public ChatInGameViewScript ChatView;
        void Start()
        {

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void SendQuickPick()
        {
            var str = gameObject.GetComponentInChildren<UILabel>().text;
            if(ChatView.isclick)
            {
                ChatView.SendChat(str);
                // Cleared after SendChat, which had set it true. Further quick picks wait until
                // EffectEmotion sets it true again.
                ChatView.isclick = false;
            }
        }
    }

}
