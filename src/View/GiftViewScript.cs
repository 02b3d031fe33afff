/*
 * Runs the gift UI: a gift button that fans out icon buttons, sending a chosen gift through
 * GiftController, and a flying-gift animation between player seats. Start creates the controller
 * and registers ShowSendGift and UserSendGift as updaters the controller calls back. Clicking the
 * gift button shrinks it and pops the icons in one by one through effShowIcon. Clicking an icon
 * disables all icons, sends "SendGME10" with the stored playerTo, and collapses the icons through
 * DisableIcon. CallSendGift sends and animates at once, while pushes about other senders reach
 * UserSendGift and play the same effAnimation.
 */
using DG.Tweening;
using Model.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Model.Object;

namespace View
{
	public class GiftViewScript : ViewScript
    {
        /// <summary>
        /// Assigned in Awake, so it points to the most recently awakened instance.
        /// </summary>
        public static GiftViewScript Instance;

        /// <summary>
        /// Maps a username to an index into lstPlayer. effAnimation treats a negative result as "no
        /// seat".
        /// </summary>
        public delegate int GetPlayerPosition(string username);

        public UIButton btn_Gift;

        /// <summary>
        /// Icon buttons in the order they pop in. Each needs a BoxCollider, because the coroutines
        /// toggle it. Each GameObject name is the item id sent to the server and matched in
        /// effAnimation.
        /// </summary>
        [HideInInspector]
        public List<UIButton> btnICon = new List<UIButton>();

        /// <summary>
        /// Seat objects indexed by GetPlayerPositionFunction. The gift animation is parented under
        /// them.
        /// </summary>
        public List<GameObject> lstPlayer = new List<GameObject>();

        public GameObject Pfr_Animation;

        /// <summary>
        /// The sprite-animation prefix chosen by the item switch in effAnimation.
        /// </summary>
        private string name_Prefix;
        /// <summary>
        /// The recipient used by icon clicks. CallSendGift and incoming pushes overwrite it.
        /// </summary>
        private string playerTo;
        private string Item;
        private string playerForm;

        public GetPlayerPosition GetPlayerPositionFunction;
        /// <summary>
        /// The running effShowIcon coroutine, kept so that a new gift-button click can stop it.
        /// </summary>
        private IEnumerator Thread;
        /// <summary>
        /// The index of the last clicked icon, found by name in Click_btnIcon.
        /// </summary>
        private int j;

        IEnumerator ienu;
        private IEnumeratorS ienus1;

        static Dictionary<string,int> aab;

        void Awake() 
        {
            Instance = this;
        }
		
		protected override void OnDestroy()
		{
			base.OnDestroy();
		}

        // Use this for initialization
        void Start() 
        {
			// The controller exists only from Start onward, so updaters and clicks must not arrive
			// before it.
			this.Controller = new Controller.GiftController();
			this.Controller.StartController(this);
            RegisterUpdater(this.ShowSendGift);
            RegisterUpdater(this.UserSendGift);
        }
      
        // Update is called once per frame
        void Update()
        {
            base.Update();
        }

		/// <summary>
		/// Button event
		/// </summary>
		public void Click_btnGift(GameObject sender)
		{
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
			// Shrinks the gift button to zero. effShowIcon later checks that zero scale to tell
			// whether an icon was chosen.
			DialogHelper.PopupEffect(btn_Gift.gameObject,
				Vector3.zero, true
				, null);

            // Stops an earlier sequence so that two runs do not pop and hide the icons in
            // interleaved order.
            if (Thread != null)
            {
                StopCoroutine(Thread);
            }
            Thread = effShowIcon();
            StartCoroutine(Thread);
		}

        private IEnumerator effShowIcon()
        {
            if (!isdestroyed)
            {


                // Lets the gift button's shrink effect play before the icons appear.
                yield return new WaitForSeconds(0.3f);

                // The icons start 0.05 s apart, so with five icons the last one starts 0.2 s after
                // the first.
                for (int i = 0; i < btnICon.Count; i++)
                {
                    DialogHelper.PopupEffect(btnICon[i].gameObject,
                        Vector3.one, false
                        , null);
                    yield return new WaitForSeconds(0.05f);
                }

                // The colliders turn on only after every icon has started popping in, so no icon
                // is clickable mid-sequence.
                for (int i = 0; i < btnICon.Count; i++)
                {
                    if (!isdestroyed)
                    {
                            btnICon[i].GetComponent<BoxCollider>().enabled = true;
                    }
                    else break;
                }

                // After 10 s the gift button still has zero scale only if no icon was clicked,
                // because DisableIcon restores it to full size. In that case the icons collapse
                // and the gift button comes back.
                yield return new WaitForSeconds(10f);
                if (!isdestroyed)
                {

                    if (btn_Gift.transform.localScale == Vector3.zero)
                    {
                        for (int i = 0; i < btnICon.Count; i++)
                        {
                            if (!isdestroyed)
                            {
                                DialogHelper.PopupEffect(btnICon[i].gameObject,
                                Vector3.zero, true
                                , null);
                            }
                            else break;
                        }
                        yield return new WaitForSeconds(0.1f);
                        if (!isdestroyed)
                        {

                            DialogHelper.PopupEffect(btn_Gift.gameObject,
                                Vector3.one, false
                                , null);
                            // Thread is cleared only on this timeout path. Otherwise it keeps the
                            // finished coroutine until the next click stops it.
                            Thread = null;
                        }
                    }




                }
                else
                {
                    yield break;
                }
            }
        }

		public void Click_btnIcon(GameObject sender)
		{
			SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

			GameObject senderButton = sender.transform.parent.transform.parent.transform.parent.gameObject;


            // Disables every icon at once so a second click cannot send another gift during the
            // collapse.
            for (int i = 0; i < btnICon.Count; i++)
            {
                btnICon[i].GetComponent<BoxCollider>().enabled = false;
            }

            // Finds the clicked icon by GameObject name. If no name matches, j keeps its previous
            // value and DisableIcon collapses that older index.
            for (int i = 0; i < btnICon.Count; i++)
            {
                if (btnICon[i].gameObject.name == sender.name)
                {
                    j = i;
                    break;
                }
            }
            Item = sender.name;
            Dictionary<string, object> param = new Dictionary<string, object>();
			// Uses whichever recipient CallSendGift or UserSendGift stored last.
			param.Add("playerto", playerTo);
			param.Add("item", sender.name);
			this.Controller.OnHandleEvent("SendGME10", param);

            StartCoroutine(DisableIcon(j, sender.name));
		}

        /// <summary>
        /// Stores the recipient, sends the gift, and plays the animation at once with the local
        /// user as sender, without waiting for the server reply.
        /// </summary>
        public void CallSendGift(string nameTo, string type)
        {
            playerTo = nameTo;
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add("playerto", playerTo);
            param.Add("item", type);
            this.Controller.OnHandleEvent("SendGME10", param);

            StartCoroutine(effAnimation(playerTo, ClientHelper.UserInfo.UNAME, type));
        }

        private void ShowSendGift(Dictionary<string, object> param)
        {
            // The send reply carries no data, so this only records the local user as the sender.
            playerForm = ClientHelper.UserInfo.UNAME;
        }

        private void UserSendGift(Dictionary<string, object> param)
        {
            Item = (string)param["item"];
            playerForm = (string)param["playerfrom"];
            playerTo = (string)param["playerto"];
            OnIEnumeratorEnd _func = new OnIEnumeratorEnd();
            ienu = effAnimation(playerTo, playerForm, Item);
            IEnumeratorS _ienu = new IEnumeratorS(ienu, _func);
            // Pushes whose sender is the local user are not animated here. CallSendGift already
            // plays the animation for its own sends.
            if (playerForm != ClientHelper.UserInfo.UNAME)
            {
                // The coroutine runs through RunViewScript, wrapped in an IEnumeratorS, rather
                // than through StartCoroutine.
                RunViewScript(_ienu);
            }
        }

        /// <summary>
        /// The parameter j shadows the field. The other icons collapse first, the chosen one 0.15 s
        /// later, and the gift button returns after another 0.15 s, which also ends effShowIcon's
        /// 10 s wait without a second collapse.
        /// </summary>
        private IEnumerator DisableIcon(int j, string sender)
        {
            if (!isdestroyed)
            {
                for (int i = 0; i < btnICon.Count; i++)
                {
                    if (btnICon[i].name != sender)
                    {
                        DialogHelper.PopupEffect(btnICon[i].gameObject,
                                    Vector3.zero, true
                                    , null);
                    }
                }
                yield return new WaitForSeconds(0.15f);

                DialogHelper.PopupEffect(btnICon[j].gameObject,
                    Vector3.zero, true
                    , null);
                yield return new WaitForSeconds(0.15f);
                DialogHelper.PopupEffect(btn_Gift.gameObject,
                           Vector3.one, false
                           , null);
            }
        }

        /// <summary>
        /// Spawns Pfr_Animation under the sender's seat, picks sprite, sound and sound delay by
        /// item, moves the instance to the recipient's seat, plays it, then shrinks and destroys
        /// it. An unknown item, or a sender or recipient without a seat, destroys the instance
        /// early.
        /// </summary>
        private IEnumerator effAnimation(string _playto, string _playform, string item)
        {
            SettingHelper.Sound.SoundId soundid = SettingHelper.Sound.SoundId.Egg;

            if (!isdestroyed)
            {
                GameObject go = (GameObject)Instantiate(Pfr_Animation, Vector3.zero, Quaternion.identity);
                // This local j shadows the field. It stays -1 when no position function is set.
                int j = -1;
                if (GetPlayerPositionFunction != null)
                {
                    j = GetPlayerPositionFunction(_playform);
                }
                // A sender who is not seated ends the effect before anything is shown.
                if (j < 0)
                {
                    Destroy(go.gameObject);
                    yield break;
                }

                go.transform.parent = lstPlayer[j].transform;
                go.transform.localScale = Vector3.zero;
                // Starts 25 units above the sender's seat, at zero scale, until the pop effect
                // grows it.
                go.transform.localPosition = new Vector3(0, 25.0f, 0);
                go.transform.localScale = Vector3.zero;

                UISprite animation = go.transform.FindChild("Animation").GetComponent<UISprite>();

                float time = 0 ;
                // Waits one frame after instantiating before the sprite is configured.
                yield return null;
                // Each item id selects a first sprite "<prefix>11", an animation prefix, a sound
                // and a sound delay. For example, "iconwater" uses prefix "water" and plays the
                // pour-water sound 1 s after the flight starts.
                switch (item)
                {
                    case ("iconcream"):
                        animation.gameObject.GetComponent<UISprite>().spriteName = "cream11";
                        name_Prefix = "cream";
                        soundid = SettingHelper.Sound.SoundId.Egg;
                        time = 0;
                        break;
                    case ("iconbrick"):
                        animation.gameObject.GetComponent<UISprite>().spriteName = "brick11";
                        name_Prefix = "brick";
                        soundid = SettingHelper.Sound.SoundId.Brick;
                        time = 0.2f;
                        break;
                    case ("iconflower"):
                        animation.gameObject.GetComponent<UISprite>().spriteName = "flower11";
                        name_Prefix = "flower";
                        soundid = SettingHelper.Sound.SoundId.Flower;
                        time = 0.1f;
                        break;
                    case ("iconeggs"):
                        animation.gameObject.GetComponent<UISprite>().spriteName = "eggs11";
                        name_Prefix = "eggs";
                        soundid = SettingHelper.Sound.SoundId.Egg;
                        time = 0.25f;
                        break;
                    case ("iconwater"):
                        animation.gameObject.GetComponent<UISprite>().spriteName = "water11";
                        name_Prefix = "water";
                        soundid = SettingHelper.Sound.SoundId.PourWater;
                        time = 1f;
                        break;
                    case ("iconbom"):
                        animation.gameObject.GetComponent<UISprite>().spriteName = "bom11";
                        soundid = SettingHelper.Sound.SoundId.Bomb;
                        name_Prefix = "bom";
                        time = 0.05f;
                        break;
                    case ("iconlike"):
                        animation.gameObject.GetComponent<UISprite>().spriteName = "like11";
                        name_Prefix = "like";
                        soundid = SettingHelper.Sound.SoundId.Flower;
                        time = -0.0f;
                        break;
                    // Unrecognised item ids destroy the spawned object and end the effect.
                    default:
                        Destroy(go.gameObject);
                        yield break;
                }
                // This runs before the pop effect so that the sprite animation uses the chosen
                // frames once it is enabled.
                animation.GetComponent<UISpriteAnimation>().namePrefix = name_Prefix;


                DialogHelper.PopupEffect(go.gameObject,
                        new Vector3(0.7f,0.7f,0.7f), false
                        , null);

                // Holds the pop-in at the sender's seat for 0.3 s before the flight.
                yield return new WaitForSeconds(0.3f);

                int index = GetPlayerPositionFunction(_playto);

                if (index >= 0)
                {
                    // Reparenting to the recipient's seat keeps the world position. DOLocalMove
                    // then flies the gift from there to 15 units above the seat, or 45 below it
                    // for flowers.
                    go.transform.parent = lstPlayer[index].transform;
                    yield return new WaitForSeconds(0.1f);

                    if (item.Equals("iconflower"))
                    {
                        go.transform.DOLocalMove(new Vector3(0, -45.0f, 0), 0.5f, false);
                    }
                    else
                    {
                        go.transform.DOLocalMove(new Vector3(0, 15.0f, 0), 0.5f, false);
                    }
                    go.transform.DOScale(Vector3.one, 0.5f);
                    // The sound coroutine runs alongside the flight, so its delay counts from the
                    // start of the move.
                    StartCoroutine(ShowSound(soundid, time));
                    // Waits out the 0.5 s move and scale tweens before the sprite animation
                    // starts.
                    yield return new WaitForSeconds(0.55f);
                    animation.GetComponent<UISpriteAnimation>().enabled = true;
                    // Only likes and flowers loop. Other items play their frames once.
                    if (item.Equals("iconlike") || item.Equals("iconflower"))
                    {
                        animation.GetComponent<UISpriteAnimation>().loop = true;
                    }

                    animation.GetComponent<UISpriteAnimation>().Play();
                    // The effect stays for 2 s, then shrinks. Its completion callback destroys the
                    // object.
                    yield return new WaitForSeconds(2f);
                    DialogHelper.PopupEffect(go.gameObject,
                            Vector3.zero, true
                            , delegate()
                            {
                                Destroy(go.gameObject);
                            });

                    // Covers the shrink effect before the coroutine ends.
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    Destroy(go.gameObject);
                }
            }
        }

        /// <summary>
        /// Delays the sound by the item's time so that it lines up with the visual effect.
        /// </summary>
        IEnumerator ShowSound(SettingHelper.Sound.SoundId soundid, float time)
        {
            yield return new WaitForSeconds(time);
            SettingHelper.Sound.PlaySound(soundid);
        }
    }
}
