/*
 * Creates the chat panel from prf_chat under this object, hands it the seat bubble lists and the
 * seat lookup, and starts it slid off-screen. A click on buttonChat opens the existing panel. If
 * that panel has been destroyed, the click builds a new one the same way and opens it after a
 * short delay.
 */
using Model;
using Model.Helper;
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model.Object;

namespace View
{
    public class ChatIntialize : ViewScript
    {
        public static ChatIntialize Instance;
        public ChatInGameViewScript.GetPlayerPosition GetPlayerPositionFunction;
        
        public GameObject buttonChat;

        public GameObject prf_chat;

        private ChatInGameViewScript objChat;
        
        /// <summary>
        /// Shown x, handed to the panel as XOldPos. hidePos = -(Screen.width + 100 + oldpos), which
        /// with oldpos -100 is -Screen.width, e.g. -1280 on a 1280-wide screen.
        /// </summary>
        private float oldpos = -100;
        
        private float hidePos;
        
        IEnumerator ienu;
        IEnumeratorS ienus1;

        [HideInInspector]
        public ChatInGameViewScript ChatInGame;

        public List<GameObject> ListItemChat = new List<GameObject>();

        public List<GameObject> ListItemEmotion = new List<GameObject>();

        void Awake()
        {
            Instance = this;
            hidePos = -(Screen.width + 100 + oldpos);
            // The panel's Awake runs during Instantiate, but its Start runs later. The lists
            // assigned below are therefore the ones its Start uses to size its coroutine
            // dictionaries.
            GameObject go = Instantiate(prf_chat, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = Vector3.zero;
            objChat = go.GetComponent<ChatInGameViewScript>();
            ChatInGame = objChat;
            objChat.BackGround.GetComponent<UISprite>().SetAnchor(transform.gameObject, 3, 5, -203, 5);
            objChat.BackGround.GetComponent<UISprite>().UpdateAnchors();
            objChat.ListItemChat = ListItemChat;
            objChat.ListItemEmotion = ListItemEmotion;
            // The delegate is copied once here, so assigning GetPlayerPositionFunction on this
            // object afterwards does not reach the panel.
            objChat.GetPlayerPositionFunction = GetPlayerPositionFunction;
            // Moves the background to the hidden x almost instantly, so the panel starts
            // off-screen.
            DialogHelper.FeatureEffect(objChat.BackGround.gameObject, new Vector3(hidePos, 0, 0), null, 0.01f);
            objChat.XOldPos = oldpos;
            objChat.XNewPos = hidePos;
            objChat.isclick = true;
        }

       // Use this for initialization
       void Start()
       {
            UIEventListener.Get(buttonChat).onClick += OpenChat;   
       }

        // Update is called once per frame
        void Update() 
        {
		
	    }
	
	    private void OpenChat(GameObject sender)
        {
            // In Unity a destroyed panel compares equal to null, which sends control to the
            // rebuild branch.
            if(objChat != null)
            {
                objChat.OpenChat_Click();
            }
            else
            {
                GameObject go = Instantiate(prf_chat, Vector3.zero, Quaternion.identity) as GameObject;
                go.transform.parent = transform;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
                objChat = go.GetComponent<ChatInGameViewScript>();
                ChatInGame = objChat;
                objChat.BackGround.GetComponent<UISprite>().SetAnchor(transform.gameObject, 3, 5, -203, 5);
                objChat.BackGround.GetComponent<UISprite>().UpdateAnchors();
                objChat.ListItemChat = ListItemChat;
                objChat.ListItemEmotion = ListItemEmotion;
                objChat.GetPlayerPositionFunction = GetPlayerPositionFunction;
                DialogHelper.FeatureEffect(objChat.BackGround.gameObject, new Vector3(hidePos, 0, 0), null, 0.01f);
                objChat.XOldPos = oldpos;
                objChat.XNewPos = hidePos;
                StartCoroutine(Open());
            }         
        }

        /// <summary>
        /// Waits 0.05 seconds after the rebuild, then sets isclick true so that OpenChat_Click is
        /// not ignored.
        /// </summary>
        private IEnumerator Open()
        {
            if (objChat != null)
            {            
                yield return new WaitForSeconds(0.05f);
                objChat.isclick = true;
                objChat.OpenChat_Click();
            }
        }
    }
}
