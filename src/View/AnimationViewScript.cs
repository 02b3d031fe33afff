/*
 * Spawns one-shot effect objects from prefabs set on the component, parents them under this object
 * and removes them later. ShowAnimation handles most effect types and ShowAnimation_Big2 handles
 * the Big2 hand effects, several of which get a localized caption. Both methods return the new
 * object, or null when the type has no case or its prefab is missing. Most effects are destroyed
 * by a timed coroutine. Four types are also recorded per type in ListAnimation, so
 * DestroyAllAnimation can clear them at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Model.Helper;

namespace View
{
    public class AnimationViewScript : ViewScript
    {
        /// <summary>
        /// Set in Awake, so it points at the most recently awakened instance and is null before any
        /// Awake has run.
        /// </summary>
        public static AnimationViewScript Instance;


        /// <summary>
        /// Prefab references; a null one makes the matching type produce nothing, and the Show
        /// method then returns null.
        /// </summary>
        public Object MoneyRainPrefab;
        public Object LuckyGoldRainPrefab;
        public Object LuckySilverRainPrefab;
        public Object GoldRainPrefab;
        public Object SilverRainPrefab;

        public Object TLMNWin;
        public Object TLMNLose;

        public Object PokerWinner;
        public Object PokerRank;

        public Object GaogaeWin;
        public Object Gaogae2Win;

        public Object BIG2_2Bich;
        public Object Con1La;
        public Object Big2SanhRong;
        public Object Big2Sanh;
        public Object Big2Thung;
        public Object Big2CuLu;
        public Object Big2TuQuy;
        public Object Big2ThungPhaSanh;

        public Object XocDiaWInSlotPrefab;
        public Object XocDiaMoBat;

        /// <summary>
        /// The numeric values are written out explicitly, so each member keeps its number even if
        /// members are reordered.
        /// </summary>
        public enum AnimationType
        {
            //Common
            MONEY_RAIN = 0,
            LUCKY_GOLD_RAIN = 1,
            LUCKY_SILVER_RAIN = 2,
            GOLD_RAIN = 3,
            SILVER_RAIN = 4,

            //TLMN
            TLMN_WIN = 5,
            TLMN_LOSE = 6,

            //Poker
            POKER_WIN = 7,
            POKER_RANK = 8,

            //Gao/Gae/Gai
            GAOGAE_WIN = 9,
            GAOGAE2_WIN = 10,

            //Big2
            BIG2_2BICH = 11,
            CON1LA = 12,
            BIG2_SANHRONG = 13,
            BIG2_SANH = 14,
            BIG2_THUNG = 15,
            BIG2_TUQUY = 16,
            BIG2_THUNGPHASANH = 17,
            BIG2_CULU = 18,
            //XocDia
            XocDiaWinSlot = 19,
            XOCDIA_MOBAT = 20,
        }

        /// <summary>
        /// Only the four types added in Awake are tracked here. ShowAnimation indexes this
        /// dictionary directly for them, so tracking another type needs its key added in Awake
        /// first, or the indexer throws KeyNotFoundException.
        /// </summary>
        Dictionary<AnimationType, List<GameObject>> ListAnimation = new Dictionary<AnimationType, List<GameObject>>();
        void Awake()
        {
            Instance = this;
            ListAnimation.Add(AnimationType.POKER_WIN, new List<GameObject>());
            ListAnimation.Add(AnimationType.POKER_RANK, new List<GameObject>());
            ListAnimation.Add(AnimationType.GAOGAE_WIN, new List<GameObject>());
            ListAnimation.Add(AnimationType.GAOGAE2_WIN, new List<GameObject>());
        }

        void Update()
        {
        }

        /// <summary>
        /// time matters only for POKER_WIN; every other case uses a fixed lifetime or none.
        /// destination_posision is a world position applied after parenting, so the object lands
        /// there whatever this object's transform is.
        /// </summary>
        public GameObject ShowAnimation(AnimationType type, Vector3 destination_posision, float time = -1f)
        {
            GameObject go = null;
            switch (type)
            {
                case AnimationType.MONEY_RAIN:
                    if (MoneyRainPrefab != null)
                    {

                    }
                    break;
                case AnimationType.LUCKY_GOLD_RAIN:
                    if (LuckyGoldRainPrefab != null)
                    {
                        // The prefab has to be a GameObject: the as cast gives null for any other
                        // Object type, and the next line would then fail.
                        go = Instantiate(LuckyGoldRainPrefab) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        // The coroutine destroys the effect 1.6 seconds after it spawns. It runs
                        // on this component, so deactivating this object stops the coroutine and
                        // the effect stays.
                        StartCoroutine(DestroyAnimation(go, 1.6f));
                    }
                    break;
                case AnimationType.LUCKY_SILVER_RAIN:
                    if (LuckySilverRainPrefab != null)
                    {
                        go = Instantiate(LuckySilverRainPrefab) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        StartCoroutine(DestroyAnimation(go, 1.6f));
                    }
                    break;
                case AnimationType.GOLD_RAIN:
                    if (GoldRainPrefab != null)
                    {
                        go = Instantiate(GoldRainPrefab) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        // The gold and silver rain ignore destination_posision and sit at this
                        // object's local origin.
                        go.transform.localPosition = Vector3.zero;
                        StartCoroutine(DestroyAnimation(go, 1.6f));
                    }
                    break;
                case AnimationType.SILVER_RAIN:
                    if (SilverRainPrefab != null)
                    {
                        go = Instantiate(SilverRainPrefab) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.localPosition = Vector3.zero;
                        StartCoroutine(DestroyAnimation(go, 1.6f));
                    }
                    break;
                case AnimationType.TLMN_WIN:
                    if (TLMNWin != null)
                    {
                        go = Instantiate(TLMNWin) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        // Win and lose effects last 3.2 seconds.
                        StartCoroutine(DestroyAnimation(go, 3.2f));
                    }
                    break;
                case AnimationType.TLMN_LOSE:
                    if (TLMNLose != null)
                    {
                        go = Instantiate(TLMNLose) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        StartCoroutine(DestroyAnimation(go, 3.2f));
                    }
                    break;
                case AnimationType.POKER_WIN:
                    if (PokerWinner != null)
                    {
                        go = Instantiate(PokerWinner) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        // Tracked so DestroyAllAnimation can remove it. With the default time of
                        // -1 no timer starts, and the effect stays until that call.
                        ListAnimation[AnimationType.POKER_WIN].Add(go);
                        if (time > 0)
                        {
                            StartCoroutine(DestroyAnimation(go, time));
                        }
                    }
                    break;
                case AnimationType.POKER_RANK:
                    if (PokerRank != null)
                    {
                        go = Instantiate(PokerRank) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        // POKER_RANK is both tracked and timed. Once the timer destroys it, the
                        // stale list entry compares equal to null under Unity's overloaded
                        // equality, and DestroyAllAnimation's null check skips it.
                        ListAnimation[AnimationType.POKER_RANK].Add(go);
                        StartCoroutine(DestroyAnimation(go, 3.2f));
                    }
                    break;
                case AnimationType.GAOGAE_WIN:
                    if (GaogaeWin != null)
                    {
                        go = Instantiate(GaogaeWin) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        // No timer here: these win effects live until DestroyAllAnimation is
                        // called for their type, or until this parent object is destroyed.
                        ListAnimation[AnimationType.GAOGAE_WIN].Add(go);
                    }
                    break;
                case AnimationType.GAOGAE2_WIN:
                    if (Gaogae2Win != null)
                    {
                        go = Instantiate(Gaogae2Win) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        ListAnimation[AnimationType.GAOGAE2_WIN].Add(go);
                    }
                    break;
                case AnimationType.CON1LA:
                    if (Con1La != null)
                    {
                        go = Instantiate(Con1La) as GameObject;
                        go.transform.parent = transform;
                        // Scaled to 250 on x and y rather than one, overriding whatever scale the
                        // prefab had.
                        go.transform.localScale = new Vector3(250f, 250f, 1f);
                        go.transform.position = destination_posision;
                        StartCoroutine(DestroyAnimation(go, 3.2f));
                    }
                    break;
                case AnimationType.XocDiaWinSlot:
                    if (XocDiaWInSlotPrefab != null)
                    {
                        go = Instantiate(XocDiaWInSlotPrefab) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        // The last two types live for 2 seconds.
                        StartCoroutine(DestroyAnimation(go, 2f));
                    }
                    break;
                case AnimationType.XOCDIA_MOBAT:
                    if (XocDiaMoBat != null)
                    {
                        go = Instantiate(XocDiaMoBat) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        StartCoroutine(DestroyAnimation(go, 2f));
                    }
                    break;
            }
            return go;
        }

        /// <summary>
        /// Each Big2 effect is timed at 2 seconds and never tracked, so DestroyAllAnimation cannot
        /// remove it. Types without a case here return null.
        /// </summary>
        public GameObject ShowAnimation_Big2(string[] spritenames, AnimationType type, Vector3 destination_posision, float time = -1f)
        {
            GameObject go = null;
            switch (type)
            {
                // Unlike the cases below, this one sets no caption.
                case AnimationType.BIG2_2BICH:
                    if (BIG2_2Bich != null)
                    {
                        go = Instantiate(BIG2_2Bich) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        StartCoroutine(DestroyAnimation(go, 2f));
                    }
                    break;
                case AnimationType.BIG2_SANH:
                    if (Big2Sanh != null)
                    {
                        go = Instantiate(Big2Sanh) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        // The prefab must have a direct child named Text carrying a UILabel, which
                        // receives the localized caption; without it this line throws.
                        go.transform.FindChild("Text").GetComponent<UILabel>().text = LangHelper.GetText("big2_sanh");
                        StartCoroutine(DestroyAnimation(go, 2f));
                    }
                    break;
                case AnimationType.BIG2_THUNG:
                    if (Big2Thung != null)
                    {
                        go = Instantiate(Big2Thung) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        go.transform.FindChild("Text").GetComponent<UILabel>().text = LangHelper.GetText("big2_thung");
                        StartCoroutine(DestroyAnimation(go, 2f));
                    }
                    break;
                case AnimationType.BIG2_TUQUY:
                    if (Big2TuQuy != null)
                    {
                        go = Instantiate(Big2TuQuy) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        go.transform.FindChild("Text").GetComponent<UILabel>().text = LangHelper.GetText("big2_tuquy");
                        StartCoroutine(DestroyAnimation(go, 2f));
                    }
                    break;
                case AnimationType.BIG2_THUNGPHASANH:
                    if (Big2ThungPhaSanh != null)
                    {
                        go = Instantiate(Big2ThungPhaSanh) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        go.transform.FindChild("Text").GetComponent<UILabel>().text = LangHelper.GetText("big2_thungphasanh");
                        StartCoroutine(DestroyAnimation(go, 2f));
                    }
                    break;
                case AnimationType.BIG2_CULU:
                    if (Big2CuLu != null)
                    {
                        go = Instantiate(Big2CuLu) as GameObject;
                        go.transform.parent = transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.position = destination_posision;
                        go.transform.FindChild("Text").GetComponent<UILabel>().text = LangHelper.GetText("big2_culu");
                        StartCoroutine(DestroyAnimation(go, 2f));
                    }
                    break;
            }
            return go;
        }


        /// <summary>
        /// Waits the given time and then destroys the object, unless isdestroyed is true by then,
        /// in which case the object is left alone.
        /// </summary>
        IEnumerator DestroyAnimation(GameObject go, float time)
        {
            yield return new WaitForSeconds(time);
            if (isdestroyed)
            {
                yield break;
            }
            Destroy(go);
        }


        /// <summary>
        /// Only the four keyed types do anything; any other type is ignored. Destroy takes effect
        /// at the end of the frame, but the list is cleared at once, so references to the removed
        /// effects are dropped immediately. Entries that a timer already destroyed are skipped by
        /// the null check.
        /// </summary>
        public void DestroyAllAnimation(AnimationType type)
        {
            if (ListAnimation.ContainsKey(type))
            {
                List<GameObject> List_GO = ListAnimation[type];
                for (int i = 0; i < List_GO.Count; i++)
                {
                    if (List_GO[i] != null)
                    {
                        Destroy(List_GO[i]);
                    }
                }
                List_GO.Clear();
            }


        }


    }
}
