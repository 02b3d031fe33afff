/*
 * Plays the tip animations for a table view: a tip effect flies from the tip button to a player
 * slot while a chat bubble briefly fades in, and a floating "-amount" label rises over a player
 * slot. Awake publishes the component through the static Instance, and Start hooks the tip
 * button's click. Both effect coroutines do all their work before their single yield and rely on
 * DOTween completion callbacks to destroy what they spawn. The pos argument indexes LstPlayer, and
 * a negative pos does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Model.Helper;
using UnityEngine;

namespace View
{
    public class TipDealerViewScript : ViewScript
    {
        public static TipDealerViewScript Instance;

        public List<GameObject> LstPlayer = new List<GameObject>();
        public UISprite buttonTip;

        public GameObject Dealer;
        public GameObject ObjEffect;
        public UILabel lblTIP;
        public GameObject obj_money;
        public GameObject ChatTip;

        /// <summary>
        /// Holds the running chat-bubble coroutine so that a new tip restarts the sequence instead
        /// of running two fades at once.
        /// </summary>
        private IEnumerator Thread;

        private void Awake()
        {
            Instance = this;
        }


        private void Start()
        {
            UIEventListener.Get(buttonTip.gameObject).onClick += EventTip_Click;
        }

        private void Update()
        {
        }

        private void ShowChatTip()
        {
            // Without this stop, an older run's fade-out would hide a newly shown bubble before
            // its 2 seconds were up.
            if (Thread != null)
                StopCoroutine(Thread);
            Thread = IEShowChatTip();
            StartCoroutine(Thread);
        }
        private IEnumerator IEShowChatTip()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.smoochy);

            TweenAlpha.Begin(ChatTip.gameObject, 0.3f, 1);
            yield return new WaitForSeconds(2);

            TweenAlpha.Begin(ChatTip.gameObject, 0.3f, 0);
            // Cleared on completion so the next ShowChatTip skips StopCoroutine.
            Thread = null;
        }

        private void EventTip_Click(GameObject sender)
        {
        }

        public IEnumerator IEEffectTipDealer(int pos)
        {
            if (!isdestroyed)
            {
                if (pos > -1)
                {
                    ShowChatTip();
                    GameObject objTip = (GameObject)Instantiate(ObjEffect, Vector3.zero, Quaternion.identity);
                    // Zeroing the local position under the button first, then reparenting (which
                    // keeps the world position), makes the 0.3 s DOLocalMove to zero travel from
                    // the button to the player slot.
                    objTip.transform.parent = buttonTip.transform;
                    objTip.transform.localScale = Vector3.one;
                    objTip.transform.localPosition = Vector3.zero;
                    objTip.transform.parent = LstPlayer[pos].transform;
                    var imove = objTip.transform.DOLocalMove(Vector3.zero, 0.3f);
                    imove.OnComplete(delegate()
                    {
                        // Relies on the prefab's child order: child 0 is switched on at arrival,
                        // and child 1 is shaken for 1.5 s before the whole effect is destroyed.
                        objTip.transform.GetChild(0).gameObject.SetActive(true);
                        Tween iScale = objTip.transform.GetChild(1).transform.DOShakeScale(1.5f, 1.5f);
                        iScale.SetEase(Ease.OutBack);
                        iScale.OnComplete(
                            () => { Destroy(objTip); });
                    });
                }

                yield return null;
            }
        }

        public IEnumerator IEEffectMoneyTipDealer(int pos, long money)
        {
            if (!isdestroyed)
            {
                if (pos > -1)
                {
                    GameObject objMoney = (GameObject)Instantiate(obj_money, Vector3.zero, Quaternion.identity);
                    objMoney.transform.parent = LstPlayer[pos].transform;
                    objMoney.transform.localScale = Vector3.one;
                    objMoney.transform.localPosition = new Vector3(0, 30, 0);
                    objMoney.transform.GetComponentInChildren<UILabel>().text = "-" +
                                                                                     MoneyHelper
                                                                                         .FormatRelativelyWithoutUnit(
                                                                                             money);
                    // The rise to local y 50 takes 1 s, and the 1.5x scale finishes earlier at 0.8
                    // s, so the label is destroyed when the rise ends.
                    var imove = objMoney.transform.GetChild(0).transform.DOLocalMoveY(50, 1);
                    Tween iScale = objMoney.transform.GetChild(0).transform.DOScale(1.5f, 0.8f);
                    iScale.SetEase(Ease.InOutSine);
                    imove.OnComplete(delegate()
                    {
                        objMoney.transform.GetChild(0).transform.DOScale(1f, 0);
                        Destroy(objMoney);
                    });
                }
            }

            yield return null;
        }
    }
}
