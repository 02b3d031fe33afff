/*
 * Runs the in-game chat panel: a background that slides between an on-screen x and a hidden x,
 * with quick-pick, history and emotion tabs. Outgoing text goes to ChatController as "SendGME0"
 * and is echoed locally, while incoming text arrives in UserSendChat. CreateItemChat adds every
 * message to the scroll history. ShowTextChat then shows it at the sender's seat, found through
 * GetPlayerPositionFunction, as an emotion animation or a speech bubble. Seat bubbles are tracked
 * in coroutine dictionaries keyed by seat index and filled in Start, and isclick blocks most tab
 * actions until an emotion-grid animation finishes.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Controller;
using Model;
using Model.Helper;
using Model.Object;
using DG.Tweening;
using SimpleJSON;
using View;

namespace View
{
	public class ChatInGameViewScript : ViewScript {

        /// <summary>
        /// Set in Awake and cleared in OnDestroy; it points to the most recently awakened panel.
        /// </summary>
        public static ChatInGameViewScript Instance;

		/// <summary>
		/// Its UIPanel alpha hides the whole panel while the background is slid away and shows it
		/// again on open.
		/// </summary>
		public GameObject ContainerChat;

		/// <summary>
		/// Slid along x by DialogHelper.FeatureEffect, to XOldPos when shown and to XNewPos when
		/// hidden.
		/// </summary>
		public GameObject BackGround;

        public UIWidget wgContainer;
		
		public GameObject wgQuickPick;

		public GameObject wgHistory;

        public GameObject wgAddMore;

        public GameObject wgEmotion;

		/// <summary>
		/// Tab highlight. It moves to the quick-pick or history tab's x and is hidden while the
		/// emotion tab is shown; sprEmotion appears in its place.
		/// </summary>
		public UISprite peressTab;

        public UISprite sprEmotion;

		public UIInput inputChat;

        public UIInput inputAddMore;

		public GameObject prfItemChat;
		public GameObject prfQuickPick;

		public UIScrollView ScrollChat;

        public UIScrollView ScrollQuickPick;

        public UITable tableQuickPick;

		/// <summary>
		/// Maps a username to a seat index into ListItemChat and ListItemEmotion. A negative result
		/// means the sender gets no seat bubble, only the history line.
		/// </summary>
		public delegate int GetPlayerPosition(string username);
		public GetPlayerPosition GetPlayerPositionFunction;

        private InfoItemChatScript chatView;

        private QuickChatInfoView QuickPick;

		/// <summary>
		/// Fixed quick-chat buttons, filled by index from the localized JSON array in
		/// OpenQuickPick_Click.
		/// </summary>
		public List<GameObject> lstQuickChat = new List<GameObject> ();

		/// <summary>
		/// Per-seat speech bubbles indexed by seat position. ChatIntialize assigns this list before
		/// Start runs, and Start sizes ListCoroutineChat from its Count.
		/// </summary>
		[HideInInspector]
		public List<GameObject> ListItemChat = new List<GameObject>();

        /// <summary>
        /// Per-seat emotion holders, indexed the same way as ListItemChat.
        /// </summary>
        public List<GameObject> ListItemEmotion = new List<GameObject>();

        /// <summary>
        /// Emotion prefabs, indexed by the posEmo values chosen in ShowTextChat.
        /// </summary>
        public List<GameObject> ListEmotion = new List<GameObject>();

		/// <summary>
		/// Holds the running bubble coroutine for each seat index, or null. Start adds only the
		/// keys 0 to ListItemChat.Count - 1, so indexing any other seat throws
		/// KeyNotFoundException.
		/// </summary>
		private Dictionary<int,Coroutine> ListCoroutineChat = new Dictionary<int, Coroutine> ();
        private Dictionary<int, Coroutine> ListCoroutineEmotion = new Dictionary<int, Coroutine>();

        /// <summary>
        /// Gate for open, tab and quick-pick actions. It is false after Awake. IECloseChat, the
        /// last step of EffectEmotion and ChatIntialize set it true, and QuickChatInfoView clears
        /// it after a quick pick.
        /// </summary>
        public bool isclick;

        /// <summary>
        /// XOldPos is the shown x of BackGround; XNewPos below is its hidden x.
        /// </summary>
        public float XOldPos;

        public float XNewPos;

		private string msgChat;

		/// <summary>
		/// Running y of the next history line in ScrollChat; it moves down with each
		/// CreateItemChat.
		/// </summary>
		private float yPos;

        /// <summary>
        /// Height of the previous history line, used to space the next one.
        /// </summary>
        private float _height;

		/// <summary>
		/// Sum of all history line heights so far. Past 400, the scroll content is pivoted to the
		/// bottom.
		/// </summary>
		private float widthItemChat;

        IEnumerator ienu;

        IEnumeratorS ienus1;

		#region INIT

	 void Awake()
        {
			Instance = this;

            Controller = new ChatController();
            Controller.StartController(this);

            RegisterUpdater(MESendChat);
            RegisterUpdater(UserSendChat);

            // Starts false; ChatIntialize sets it true right after instantiating this panel.
            isclick = false;
        }

        // Use this for initialization
        void Start () 
        {
            base.Start();
            // Every child of the emotion grid sends an emotion code when clicked; SendEmotion
            // picks the code from the child's name.
            for (int i = 0; i < wgEmotion.transform.childCount;i++)
            {
                UIEventListener.Get(wgEmotion.transform.GetChild(i).gameObject).onClick += SendEmotion;
            }

            // Adds one null entry per seat so that ShowChat and CloseChatAndEmotionAtPos can index
            // by seat. The lists must already be assigned at this point; seats added later have no
            // key.
            for (int i = 0; i < ListItemChat.Count;i++)
            {
                ListCoroutineChat.Add(i, null);
            }

            for (int i = 0; i < ListItemEmotion.Count; i++)
            {
                ListCoroutineEmotion.Add(i, null);
            }

        }

        IEnumerator EnableBackGround()
        {
            yield return new WaitForSeconds(0.05f);
            XOldPos = BackGround.transform.localPosition.x;
            // Computes the hidden x from the background width. Example: width 500 and XOldPos -100
            // give XNewPos = -(500 + 100 - 100) = -500.
            XNewPos = - ( BackGround.GetComponent<UISprite>().width + 100 + XOldPos);
            // The panel is made invisible before the delayed slide starts.
            ContainerChat.GetComponent<UIPanel>().alpha = 0;
            yield return new WaitForSeconds(0.5f);
            DialogHelper.FeatureEffect(BackGround.gameObject, new Vector3(XNewPos, 0, 0), null, 0.3f);
        }

        #endregion

        // Update is called once per frame
        void Update () 
        {
            base.Update();
		}

        public void OpenChat_Click()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            // Acts only when isclick is true: it shows the panel, opens the emotion tab and slides
            // the background back to its shown x.
            if (isclick)
            {
                ContainerChat.GetComponent<UIPanel>().alpha = 1;
                wgContainer.alpha = 1;
                EmotionClick();
                DialogHelper.FeatureEffect(BackGround.gameObject, new Vector3(XOldPos, 0, 0), null ,0.3f);
            }
        }

		public void CloseChat_Click()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            // The panel is hidden and the emotion grid collapsed only in the slide's completion
            // callback. That CloseEmotion run sets isclick true once it reaches the last grid
            // child.
            DialogHelper.FeatureEffect(BackGround.gameObject, new Vector3(XNewPos, 0, 0), delegate
            {
                ContainerChat.GetComponent<UIPanel>().alpha = 0;
                CloseEmotion(0);
            }, 0.3f);
        }

		public void OpenQuickPick_Click()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            if (isclick)
            {
                CloseEmotion(0);
                sprEmotion.alpha = 0;
                wgEmotion.SetActive(false);
                peressTab.alpha = 1;
                // Moves the highlight under the quick-pick tab.
                peressTab.transform.DOLocalMoveX(142, 0.3f);
                wgHistory.SetActive(false);
                wgQuickPick.SetActive(true);
                ScrollQuickPick.ResetPosition();
                tableQuickPick.Reposition();
                wgAddMore.SetActive(false);
                // The quick-chat texts come from the localized string keyed "quickchat_" plus the
                // lower-cased GameId pref, which is cast to a JSON array. Entry i fills button i
                // of lstQuickChat.
                var gameId = PlayerPrefs.GetString("GameId");
                string text = "quickchat_" + gameId.ToLower();
                string str = LangHelper.GetText(text);
                Debug.LogError("QUICK CHAT : " + str);
                JSONArray arr = (JSONArray)JSONNode.Parse(str);
                for (int i = 0; i < lstQuickChat.Count; i++)
                {
                    Debug.LogWarning("QUICKCHAT : " + i + " , : " + (string)arr[i]);
                    lstQuickChat[i].GetComponentInChildren<UILabel>().text = arr[i];
                }
            }
        }

        /// <summary>
        /// Adds a click sound, then opens the history tab.
        /// </summary>
        public void ClickButtonOpenHistory()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            OpenHistory_Click();
        }

		public void OpenHistory_Click()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            if (isclick)
            {
                CloseEmotion(0);
                sprEmotion.alpha = 0;
                wgEmotion.SetActive(false);
                peressTab.alpha = 1;
                // Moves the highlight under the history tab.
                peressTab.transform.DOLocalMoveX(-61.5f, 0.3f);
                wgQuickPick.SetActive(false);
                wgHistory.SetActive(true);
                wgAddMore.SetActive(false);
                ScrollChat.ResetPosition();
            }
        }

        public void OpenAddMore_Click()
        {
			SettingHelper.Sound.PlaySound (SettingHelper.Sound.SoundId.ButtonClick);
            // Fades the tab container to alpha 0.15 over 0.3 seconds while the add-more form is
            // shown.
            TweenAlpha.Begin(wgContainer.gameObject, 0.3f, 0.15f);
            wgAddMore.SetActive(true);
        }

        public void CloseAddMore_Click()
        {
			SettingHelper.Sound.PlaySound (SettingHelper.Sound.SoundId.ButtonClick);
            // Restores full alpha and always returns to the quick-pick tab, whichever tab was open
            // before.
            TweenAlpha.Begin(wgContainer.gameObject, 0.3f, 1f);
            wgHistory.SetActive(false);
            wgAddMore.SetActive(false);
            wgQuickPick.SetActive(true);
        }

		public void SendChat_Click()
        {
			SettingHelper.Sound.PlaySound (SettingHelper.Sound.SoundId.ButtonClick);

			// The input is cleared and its Clear child hidden even when the text is empty; only
			// non-empty text is sent.
			msgChat = inputChat.value;

			inputChat.value = string.Empty;
            inputChat.transform.FindChild("Clear").gameObject.SetActive(false);
			if(msgChat != string.Empty)
				SendChat (msgChat);
		}

		/// <summary>
		/// Shared by typed text, quick picks and emotion buttons. It passes the text to the
		/// controller, adds it to history under the local user's name, shows it at the local seat,
		/// then closes the panel.
		/// </summary>
		public void SendChat(string msg)
        {
            Dictionary<string, object> dic = new Dictionary<string, object> ();
            dic.Add ("message", msg);

            // Stored because IECloseChat reads msgChat instead of taking the text as a parameter.
            msgChat = msg;

            Controller.OnHandleEvent ("SendGME0", dic);

            StartCoroutine(CreateItemChat(ClientHelper.UserInfo.UNAME, msgChat, null));
            // StartCoroutine runs IECloseChat up to its first yield at once, so the seat bubble
            // has started and isclick is true before CloseChat_Click runs.
            StartCoroutine(IECloseChat());
			CloseChat_Click ();
		}


        #region CALLBACK

        private void MESendChat (Dictionary<string,object>  param)
        {
        }

        /// <summary>
        /// Handles an incoming message; param must hold string values under "username" and
        /// "message". Both coroutines share one OnIEnumeratorEnd, are each wrapped in IEnumeratorS,
        /// and are handed to RunViewScript in this order: the history line first, then the seat
        /// display.
        /// </summary>
        public void UserSendChat (Dictionary<string,object>  param)
		{
			string username = (string)param["username"];
			string message = (string)param["message"];

			OnIEnumeratorEnd ieeCreateItemChat = new OnIEnumeratorEnd ();
            ienu = CreateItemChat(username, message, ieeCreateItemChat);
            IEnumeratorS ienuCreateItemChat = new IEnumeratorS(ienu, ieeCreateItemChat);
			RunViewScript (ienuCreateItemChat);

            ienu = ShowTextChat(username, message, ieeCreateItemChat);
            IEnumeratorS ienuShowTextChat = new IEnumeratorS(ienu, ieeCreateItemChat);
			RunViewScript (ienuShowTextChat);
        }

        #endregion

		/// <summary>
		/// Shows the local user's last message at their seat and sets isclick true; it does nothing
		/// once the view is destroyed.
		/// </summary>
		IEnumerator IECloseChat()
        {
            if (!isdestroyed)
            {
                StartCoroutine(ShowTextChat(ClientHelper.UserInfo.UNAME, msgChat, null));
                this.isclick = true;
            }
            yield return null;
        }

        /// <summary>
        /// Stops and hides the bubble and emotion at one seat. A negative pos does nothing, and pos
        /// must be a key in both coroutine dictionaries. Emotion prefabs started by
        /// ShowEmotionSpine are not tracked there, so they keep running.
        /// </summary>
        public void CloseChatAndEmotionAtPos(int pos)
        {
            if (pos < 0)
            {
                return;
            }
            if (ListCoroutineChat[pos] != null)
            {
                StopCoroutine(ListCoroutineChat[pos]);
                ListCoroutineChat[pos] = null;
            }
            if (ListCoroutineEmotion[pos] != null)
            {
                StopCoroutine(ListCoroutineEmotion[pos]);
                ListCoroutineEmotion[pos] = null;
            }
            TweenAlpha.Begin(ListItemChat[pos].gameObject, 0.3f, 0);
            TweenAlpha.Begin(ListItemChat[pos].GetComponentInChildren<UILabel>().gameObject, 0.3f, 0);
            ListItemEmotion[pos].gameObject.SetActive(false);
            ListItemEmotion[pos].GetComponent<UISprite>().spriteName = string.Empty;
        }

        /// <summary>
        /// Adds one line to the history scroll and places it below the previous line. If end is
        /// given, it is notified afterwards, even when the view was already destroyed.
        /// </summary>
        public IEnumerator CreateItemChat(string UserName, string msg, OnIEnumeratorEnd end)
        {
            if (!isdestroyed)
            {
                GameObject go = Instantiate(prfItemChat, Vector3.zero, Quaternion.identity) as GameObject;
                UILabel spr = go.GetComponentInChildren<UILabel>();
                // NGUI color tags: the local user's name gets one color and other users another;
                // [-] ends the color.
                if (UserName.Equals(ClientHelper.UserInfo.UNAME))
                {
                    spr.text = "[d5c0f2]" + UserName + ":[-] " + msg;          
                }
                else
                {
                    spr.text = "[e6cb7a]" + UserName + ":[-] " + msg;
                }

                go.transform.parent = ScrollChat.transform;
                go.transform.localPosition = new Vector3(0, yPos, 0);
                go.transform.localScale = Vector3.one;
                ScrollChat.ResetPosition();

                // The label's height is read after a short wait, not right after its text is set.
                yield return new WaitForSeconds(0.01f);
                var height = spr.height;
                widthItemChat += height;
                _height = _height + height;
                yPos = yPos - _height / 2 - 10;
                go.transform.localPosition = new Vector3(0, yPos, 0);

                // Once the total height passes 400, the content is pivoted bottom-left, so
                // ResetPosition aligns it by its bottom edge. Before that it stays top-left.
                if(widthItemChat > 400)
                {
                    ScrollChat.contentPivot = UIWidget.Pivot.BottomLeft;
                }
                else
                {
                    ScrollChat.contentPivot = UIWidget.Pivot.TopLeft;
                }
                ScrollChat.ResetPosition();
                // Keeps only this line's height, for spacing on the next call.
                _height = spr.height;
                yield return new WaitForSeconds(0.1F);
            }
            yield return null;
            if (end != null)
            {
                end.OnEnd(this);
            }
        }

		/// <summary>
		/// Shows a message at the sender's seat. An exact emotion code starts an emotion prefab
		/// through ShowEmotionSpine, most codes with a sound; any other text becomes a speech
		/// bubble. Nothing is shown when the sender has no seat (pos &lt; 0).
		/// </summary>
		public IEnumerator ShowTextChat(string username, string msg, OnIEnumeratorEnd end)
		{
            if (!isdestroyed)
            {
                int pos = -1;
                if (GetPlayerPositionFunction != null)
                {
                    pos = GetPlayerPositionFunction(username);
                }

                if (pos >= 0)
                {
                    int posEmo = -1;
                    // Each code maps to a ListEmotion index, and several codes share one. For
                    // example, ":><" and "(ngau)" both give 11, and "-o-" and "=.=" both give 16.
                    // "+_+" and the last eight codes play no sound.
                    switch (msg)
                    {
                        case ":)":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_1);
                            posEmo = 0;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case "+_+":
                            posEmo = 1;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":dd":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_3);
                            posEmo = 2;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case "::(":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_4);
                            posEmo = 3;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":<3":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_5);
                            posEmo = 4;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":>)":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_6);
                            posEmo = 5;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case "|||":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_7);
                            posEmo = 6;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":3":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_8);
                            posEmo = 7;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case "T_T":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_9);
                            posEmo = 8;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":-0":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_10);
                            posEmo = 9;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":x(":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_11);
                            posEmo = 10;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":><":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_12);
                            posEmo = 11;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case "(try)":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_13);
                            posEmo = 12;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case "O-O":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_14);
                            posEmo = 13;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case "-_-":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_15);
                            posEmo = 14;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":><d":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_16);
                            posEmo = 15;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ";)":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_17);
                            posEmo = 16;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":(":
                            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.Emotion_18);
                            posEmo = 17;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case "(ngau)":
                            posEmo = 11;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case "::)":
                            posEmo = 12;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":-/":
                            posEmo = 13;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":D":
                            posEmo = 14;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ":==":
                            posEmo = 15;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case "-o-":
                            posEmo = 16;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case "=.=":
                            posEmo = 16;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        case ">.<":
                            posEmo = 17;
                            ShowEmotionSpine(pos, posEmo);
                            break;
                        default: break;
                    }
                    // Only non-emotion text reaches the bubble, cut to 50 characters plus "...". A
                    // 60-character message therefore shows as 53 characters, while the history
                    // line keeps the full text.
                    if (posEmo < 0)
                    {
                        if (msg.Length > 50)
                        {
                            msg = msg.Substring(0, 50) + "...";
                        }

                        ShowChat(pos, msg);
                    }
                }

                yield return new WaitForSeconds(0f);
            }

            yield return null;
			if(end != null)
				end.OnEnd(this);
		}

        /// <summary>
        /// Restarts the bubble at a seat. Any running bubble is stopped first, so its fade-out
        /// never runs and the new text replaces it at once. The handle is stored so
        /// CloseChatAndEmotionAtPos can stop it.
        /// </summary>
        public void ShowChat(int pos, string msg)
        {
            if (pos > -1)
            {
                Coroutine coroutine = ListCoroutineChat[pos];
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }
                ListCoroutineChat[pos] = StartCoroutine(ShowChatThread(pos, msg));
            }
        }

		/// <summary>
		/// Shows the bubble for 2 seconds, fades it out over 0.3 seconds, then clears the seat's
		/// handle.
		/// </summary>
		private IEnumerator ShowChatThread(int pos, string msg)
        {
            ListItemChat[pos].SetActive(true);
            UILabel label = ListItemChat[pos].GetComponentInChildren<UILabel>();
            if (label == null)
            {
                label = ListItemChat[pos].GetComponent<UILabel>();
            }

		    label.text = msg;
            TweenAlpha.Begin(ListItemChat[pos].gameObject, 0.3f, 1);
            TweenAlpha.Begin(label.gameObject, 0.3f, 1);

            yield return new WaitForSeconds(2f);
            if (isdestroyed)
            {
                yield break;
            }

            TweenAlpha.Begin(ListItemChat[pos].gameObject, 0.3f, 0);
            TweenAlpha.Begin(label.gameObject, 0.3f, 0);
            ListCoroutineChat[pos] = null;
        }

        /// <summary>
        /// These runs are not stored in ListCoroutineEmotion, so a second emotion at a seat does
        /// not stop the first coroutine. Instead, the new run's child cleanup destroys the first
        /// prefab.
        /// </summary>
        private void ShowEmotionSpine(int pos, int posEmo)
        {
            if (pos > -1)
            {
                StartCoroutine(ShowEmotionSpineThread(pos,posEmo));
            }
        }

        private IEnumerator ShowEmotionSpineThread(int pos, int posEmo)
        {
            if (isdestroyed)
            {
                yield break;
            }

            ListItemEmotion[pos].SetActive(true);

            if (ListItemEmotion[pos].transform.childCount > 0)
            {
                for (int i = 0; i < ListItemEmotion[pos].transform.childCount; i++)
                {
                    // Destroys earlier emotions at this seat. Destroy takes effect at the end of
                    // the frame, so one frame is yielded before the new prefab is added.
                    Destroy(ListItemEmotion[pos].transform.GetChild(i).gameObject);
                }
            }
            yield return null;
            // An index past the end of ListEmotion leaves the holder active but empty.
            if (posEmo > ListEmotion.Count - 1)
            {
                yield break;
            }
            GameObject goEmotion = Instantiate(ListEmotion[posEmo], Vector3.zero, Quaternion.identity) as GameObject;
            goEmotion.transform.parent = ListItemEmotion[pos].transform;
            goEmotion.transform.localPosition = Vector3.zero;
            goEmotion.transform.localScale = Vector3.one;

            // The prefab lives for 3.5 seconds. The null check covers the case where a later
            // emotion at the same seat has already destroyed it.
            yield return new WaitForSeconds(3.5f);
            if (isdestroyed)
            {
                yield break;
            }

            if (goEmotion != null)
            {
                Destroy(goEmotion);
            }
        }

        /// <summary>
        /// Sprite-animation variant: msg becomes the UISpriteAnimation name prefix rather than an
        /// emotion code. It restarts per seat, like ShowChat.
        /// </summary>
        public void ShowEmotion(int pos, string msg)
        {
            if (pos > -1)
            {
                Coroutine coroutine = ListCoroutineEmotion[pos];
                if (coroutine != null)
                {
                    StopCoroutine(coroutine);
                }
                ListCoroutineEmotion[pos] = StartCoroutine(ShowEmotionThread(pos, msg));
            }
        }

        /// <summary>
        /// Shows the animation for 3 seconds, then hides the holder, clears its sprite and releases
        /// the seat's handle.
        /// </summary>
        private IEnumerator ShowEmotionThread(int pos, string msg)
        {
            if (isdestroyed)
            {
                yield break;
            }

            ListItemEmotion[pos].GetComponent<UISprite>().spriteName = string.Empty;

            ListItemEmotion[pos].gameObject.SetActive(true);

            ListItemEmotion[pos].GetComponent<UISpriteAnimation>().enabled = true;
            ListItemEmotion[pos].GetComponent<UISpriteAnimation>().namePrefix = msg;

            yield return new WaitForSeconds(3f);
            if (isdestroyed)
            {
                yield break;
            }

            ListItemEmotion[pos].gameObject.SetActive(false);
            ListItemEmotion[pos].GetComponent<UISprite>().spriteName = string.Empty;
            ListCoroutineEmotion[pos] = null;
        }

        public void ClickAddMore()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            // Empty input adds nothing. Otherwise the typed text becomes a new quick-pick button
            // in tableQuickPick, its ChatView is taken from ContainerChat, and the view returns to
            // the quick-pick tab.
            if(inputAddMore.value != string.Empty)
            {
                GameObject go = Instantiate(prfQuickPick, Vector3.zero, Quaternion.identity) as GameObject;
                go.transform.parent = tableQuickPick.transform;
                go.transform.localScale = Vector3.one;

                go.GetComponentInChildren<UILabel>().text = inputAddMore.value;

                inputAddMore.value = string.Empty;
                QuickPick = go.GetComponent<QuickChatInfoView>();
                QuickPick.ChatView = ContainerChat.GetComponent<ChatInGameViewScript>();

                tableQuickPick.Reposition();

                CloseAddMore_Click();
            }
        }

        public void callEmotionClick()
        {
			SettingHelper.Sound.PlaySound (SettingHelper.Sound.SoundId.ButtonClick);
            EmotionClick();
        }

        public void EmotionClick()
        {
            // Acts only when isclick is true: it switches to the emotion tab and pops the buttons
            // in one at a time.
            if (isclick)
            {
                peressTab.alpha = 0;
                sprEmotion.alpha = 1;
                wgQuickPick.SetActive(false);
                wgHistory.SetActive(false);
                wgEmotion.SetActive(true);
                StartCoroutine(EffectEmotion(Vector3.one, 0.2f, 0.01f, 0.01f));
            }
        }

        public void CloseEmotion(float time = 0)
        {
            // After time seconds, scales every emotion button to zero with no stagger between
            // them.
            StartCoroutine(EffectEmotion(Vector3.zero, 0f, time, 0f));
        }

        /// <summary>
        /// After an initial delay of time, tweens each emotion-grid child toward scale vec over
        /// dur, pausing wait seconds between children. After the last child it waits dur more and
        /// sets isclick true. For n children that takes about time + n×wait + dur, e.g. 0.01 +
        /// 26×0.01 + 0.2 = 0.47 seconds for 26 buttons. With no children, isclick is left
        /// unchanged.
        /// </summary>
        private IEnumerator EffectEmotion(Vector3 vec, float dur, float time, float wait = 0)
        {
            yield return new WaitForSeconds(time);
            if (!isdestroyed)
            {
                for (int i = 0; i < wgEmotion.transform.childCount; i++)
                {
                    // Checked before each child because the view can be destroyed during the
                    // staggered waits.
                    if (isdestroyed)
                    {
                        yield break;
                    }

                    DialogHelper.TableEffect(wgEmotion.transform.GetChild(i).gameObject, vec, false, dur);
                    yield return new WaitForSeconds(wait);
                    if (i == wgEmotion.transform.childCount - 1)
                    {
                        yield return new WaitForSeconds(dur);
                        isclick = true;
                    }
                }
            }
        }

		/// <summary>
		/// Turns a grid button's name into its emotion code and sends it like chat text;
		/// ShowTextChat maps the code back to an animation. Names other than frame1 to frame26 send
		/// nothing.
		/// </summary>
		public void SendEmotion(GameObject sender)
		{
			SettingHelper.Sound.PlaySound (SettingHelper.Sound.SoundId.ButtonClick);

            string message = sender.name;
			string msg = string.Empty;

			switch(message)
			{
			case "frame1": msg = ":)"; break;
			case "frame2": msg = "+_+"; break;
			case "frame3": msg = ":dd"; break;
			case "frame4": msg = "::("; break;
			case "frame5": msg = ":<3"; break;
			case "frame6": msg = ":>)"; break;
			case "frame7": msg = "|||"; break;
			case "frame8": msg = ":3"; break;
			case "frame9": msg = "T_T"; break;
			case "frame10": msg = ":-0"; break;
			case "frame11": msg = ":x("; break;
			case "frame12": msg = ":><"; break;
			case "frame13": msg = "(try)"; break;
			case "frame14": msg = "O-O"; break;
			case "frame15": msg = "-_-"; break;
			case "frame16": msg = ":><d"; break;
            case "frame17": msg = ";)"; break;
            case "frame18": msg = ":("; break;
            case "frame19": msg = "(ngau)"; break;
            case "frame20": msg = "::)"; break;
            case "frame21": msg = ":-/"; break;
            case "frame22": msg = ":D"; break;
            case "frame23": msg = ":=="; break;
            case "frame24": msg = "-o-"; break;
            case "frame25": msg = "=.="; break;
            case "frame26": msg = ">.<"; break;
            }

			if(msg != string.Empty)
				SendChat (msg);


		}

        void OnDestroy()
        {
            Instance = null;
        }
	}
}
