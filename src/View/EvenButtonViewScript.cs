/*
 * Runs a drop-down menu of event shortcut buttons. OpenEventList shows the panel, turns the
 * buttons' colliders on, asks the controller for event state and shows the inbox count badge,
 * while CloseEventList shrinks the menu and turns the colliders off again. The controller answers
 * through UpdateItem, which relabels the button for an id and enables or dims it; ids not in
 * list_event are skipped. The is_opened flag stops either path from running twice in a row.
 */
using UnityEngine;
using System.Collections;
using Controller;
using System.Collections.Generic;
using Model.Helper;
using Model.Object;
using DG.Tweening;

namespace View
{
    public class EvenButtonViewScript : ViewScript
    {
        public UIButton EventButton;
        public GameObject Pivot;
        public GameObject ColliderObject;
        public GameObject Button7Days;
        public GameObject ButtonLucky;
        public GameObject ButtonFreeCoin;
        public GameObject ButtonMission;
        public GameObject InboxButton;
        public GameObject KhmmButton;
        public GameObject KmButton;
        public UILabel InboxNumber;
        [Header("Cham do canh lucky day de xem co free spin hay khong")]
        public GameObject LuckyDayReachable;
        private bool is_opened;
        /// <summary>
        /// Keys are the ids UpdateItem receives from the controller.
        /// </summary>
        private Dictionary<string, GameObject> list_event = new Dictionary<string, GameObject>();

        void Awake()
        {
            list_event.Add("e_lk", ButtonLucky);
            list_event.Add("e_ms", ButtonMission);
            list_event.Add("e_ev", InboxButton);
            list_event.Add("e_khmm", KhmmButton);
            list_event.Add("e_7d", Button7Days);
            list_event.Add("e_km", KmButton);
            list_event.Add("e_fc", ButtonFreeCoin);
            Controller = new EventButtonController();
            Controller.StartController(this);
            RegisterUpdater(UpdateItem);
        }
	
        void Start()
        {
            EventDelegate.Add(EventButton.onClick, OpenEventList);
            // The backdrop and every event button close the menu, so picking an event also
            // dismisses it.
            UIEventListener.Get(ColliderObject).onClick += CloseEventList;
            UIEventListener.Get(Button7Days).onClick += CloseEventList;
            UIEventListener.Get(ButtonLucky).onClick += CloseEventList;
            UIEventListener.Get(ButtonFreeCoin).onClick += CloseEventList;
            UIEventListener.Get(ButtonMission).onClick += CloseEventList;
            UIEventListener.Get(InboxButton).onClick += CloseEventList;
            UIEventListener.Get(KhmmButton).onClick += CloseEventList;
            UIEventListener.Get(KmButton).onClick += CloseEventList;
        }

        public void OpenEventList()
        {
            // Alpha is set before the guard, so the panel becomes visible even on a repeated open.
            transform.GetComponent<UIPanel>().alpha = 1;
            if (is_opened)
            {
                return;
            }
            is_opened = true;
            foreach (var item in list_event.Values)
            {
                // Colliders come back on here because CloseEventList turns them off; UpdateItem
                // may then turn them off again for items marked unavailable.
                item.GetComponent<BoxCollider>().enabled = true;
            }
			
            ColliderObject.SetActive(true);
            DialogHelper.PopupEffect(Pivot, Vector3.one, false);
            Controller.OnHandleEvent("EVN0RequestEvent", null);
            if (InboxNumber != null)
            {
                // The badge (the label's parent) shows only when the count is above zero; zero or
                // a negative count hides it.
                int num_hot = EffectInitialize.Instance.GetNumhot();
                if (num_hot > 0)
                {
                    InboxNumber.text = num_hot.ToString();
                    InboxNumber.transform.parent.gameObject.SetActive(true);
                }
                else
                {
                    InboxNumber.transform.parent.gameObject.SetActive(false);
                }
            }
        }

        public void CloseEventList(GameObject sender)
        {
            
            if (!is_opened)
            {
                return;
            }
            is_opened = false;
            foreach (var item in list_event.Values)
            {
                // Turning the colliders off at once blocks clicks during the closing animation;
                // the backdrop and panel alpha are cleared only in the completion callback.
                item.GetComponent<BoxCollider>().enabled = false;
            }
            DialogHelper.PopupEffect(Pivot, Vector3.zero, true, () =>
            {
                ColliderObject.SetActive(false);
                transform.GetComponent<UIPanel>().alpha = 0;
                Debug.Log("CLOSE COLIIDER");
            });
        }

        private void UpdateItem(Dictionary<string, object> param)
        {
            string id = (string)param["id"];
            bool reach = (bool)param["reach"];
            bool avaiable = (bool)param["avaiable"];
            string name = (string)param["name"];
            OnIEnumeratorEnd onend = new OnIEnumeratorEnd();
            IEnumeratorS worker = new IEnumeratorS(UdpateItemThread(id, name, reach, avaiable, onend), onend);
            RunViewScript(worker, false);
        }

        private IEnumerator UdpateItemThread(string id, string name, bool reach, bool avaiable, OnIEnumeratorEnd onend)
        {
            if (list_event.ContainsKey(id))
            {
                GameObject go = list_event[id];
                BoxCollider box = go.GetComponent<BoxCollider>();
                UIButton button = go.GetComponent<UIButton>();
                // Expects the name label to be the third child of each button.
                UILabel label = go.transform.GetChild(2).GetComponent<UILabel>();
                label.text = name;
                // An unavailable item stays visible at half alpha but cannot be clicked, because
                // both its UIButton and its collider are off.
                label.alpha = avaiable ? 1 : 0.5f;
                button.enabled = avaiable;
                box.enabled = avaiable;
                if (id == "e_lk")
                {
                    // Only the lucky day entry uses reach, to show or hide its indicator object.
                    LuckyDayReachable.SetActive(reach);
                }
            }
            yield return null;
        }
    }
}
