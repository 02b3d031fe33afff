/*
 * Shows two news lists, KM and KHMM, in a scrolling dialog and remembers per user which items were
 * opened. Opening a list clears old rows, sends a request through NewsController and sets
 * creatingItem; the reply reaches ReceiveListKM or ReceiveListKHMM, registered as updaters in
 * Awake, which run IECreateItemInCate to build one row per item. Read ids live in two static JSON
 * objects mapping UNAME to an id array, loaded once from PlayerPrefs in Awake and written back
 * when an id is added. Clicking a row records its id, hides its "new" badge and opens its URL in
 * the promotion web view.
 */
using UnityEngine;
using System.Collections;
using Model.Object;
using Model.Helper;
using GameProtocol.EVN;
using static GameProtocol.EVN.EVN7_Response;
using System.Collections.Generic;
using SimpleJSON;
using System;
using DG.Tweening;

namespace View
{
    public class NewsViewScript : ViewScript
    {
        public static NewsViewScript Instance;
        /// <summary>
        /// PlayerPrefs keys holding each list's serialized read-id object.
        /// </summary>
        private const string kmReadMessagesKey = "kmReadMessagesKey";
        private const string khmmReadMessagesKey = "khmmReadMessagesKey";

        /// <summary>
        /// Latest row-building coroutine, replaced on every received list.
        /// </summary>
        IEnumerator ienu;
        IEnumeratorS ienus1;

        public UILabel lbl_tittle;
        public GameObject Background;

        //View in CateInbox
        [Header("Item in cate inbox")]
        public GameObject prf_msg_system;
        public UILabel lbl_NoResulft;
        public GameObject Bg_HideSpam;
        public UIScrollView ScrollItemInCate;

        /// <summary>
        /// Static so read state outlives a recreated view; the shape is {UNAME: [id, ...]}.
        /// </summary>
        static SimpleJSON.JSONNode kmReadMessages;
        static SimpleJSON.JSONNode khmmReadMessages;

        List<GameObject> lstItemInCate = new List<GameObject>();
        /// <summary>
        /// True from an open request until its rows are built or the list is closed; a second open
        /// meanwhile sends no request.
        /// </summary>
        bool creatingItem = false;

        /// <summary>
        /// Adds id to the current user's KM read list if absent. A user with no entry gets a
        /// one-element array; otherwise the loop stops on a match and appends only on reaching the
        /// last index unmatched, e.g. ["a","b"] with "c" checks i=0, then i=1 (== k) and appends.
        /// Requires Awake to have loaded kmReadMessages.
        /// </summary>
        public static void AddReadKmMessageId(string id)
        {
            bool isChanged = false;
            var arr = kmReadMessages[ClientHelper.UserInfo.UNAME];
            if (arr == null)
            {
                arr = new SimpleJSON.JSONArray();
                arr.Add(new SimpleJSON.JSONData(id));
                kmReadMessages[ClientHelper.UserInfo.UNAME] = arr;
                isChanged = true;
            }
            else if (arr.Count == 0) { arr.Add(new SimpleJSON.JSONData(id)); isChanged = true; }
            else
            {
                for (int i = 0, j = arr.Count, k = j - 1; i < j; i++)
                {
                    if (arr[i].Value.Equals(id)) break;
                    else if (i == k)
                    {
                        arr.Add(new SimpleJSON.JSONData(id)); isChanged = true;
                    }
                }
            }
            // Saved only when something changed and an instance exists; otherwise the change stays
            // in memory.
            if (Instance != null && isChanged)
            {
                PlayerPrefs.SetString(kmReadMessagesKey, kmReadMessages.ToString());
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Linear search of the user's KM ids for the item's NewId. A user with no entry gets an
        /// empty array in memory, not saved here, and the item counts as unread.
        /// </summary>
        public static bool IsReadKmMessage(GameProtocol.EVN.EVN7_Response.New ans)
        {
            var arr = kmReadMessages[ClientHelper.UserInfo.UNAME];
            if (arr == null)
            {
                arr = new SimpleJSON.JSONArray();
                kmReadMessages[ClientHelper.UserInfo.UNAME] = arr;
            }
            int i = 0;
            if (arr.Count == 0) return false;
            for (int j = 0, k = arr.Count; j < k; j++)
            {
                if (arr[j].Value.Equals(ans.NewId)) return true;
            }
            return false;
        }

        /// <summary>
        /// Same as AddReadKmMessageId, but for the KHMM list and its PlayerPrefs key.
        /// </summary>
        public static void AddReadKhmmMessageId(string id)
        {
            bool isChanged = false;
            var arr = khmmReadMessages[ClientHelper.UserInfo.UNAME];
            if (arr == null)
            {
                arr = new SimpleJSON.JSONArray();
                arr.Add(new SimpleJSON.JSONData(id));
                khmmReadMessages[ClientHelper.UserInfo.UNAME] = arr;
                isChanged = true;
            }
            else if (arr.Count == 0) { arr.Add(new SimpleJSON.JSONData(id)); isChanged = true; }
            else
            {
                for (int i = 0, j = arr.Count, k = j - 1; i < j; i++)
                {
                    if (arr[i].Value.Equals(id)) break;
                    else if (i == k)
                    {
                        arr.Add(new SimpleJSON.JSONData(id)); isChanged = true;
                    }
                }
            }
            if (Instance != null && isChanged)
            {
                PlayerPrefs.SetString(khmmReadMessagesKey, khmmReadMessages.ToString());
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// KHMM counterpart of IsReadKmMessage.
        /// </summary>
        public static bool IsReadKhmmMessage(GameProtocol.EVN.EVN7_Response.New ans)
        {
            var arr = khmmReadMessages[ClientHelper.UserInfo.UNAME];
            if (arr == null)
            {
                arr = new SimpleJSON.JSONArray();
                khmmReadMessages[ClientHelper.UserInfo.UNAME] = arr;
            }
            int i = 0;
            if (arr.Count == 0) return false;
            for (int j = 0, k = arr.Count; j < k; j++)
            {
                if (arr[j].Value.Equals(ans.NewId)) return true;
            }
            return false;
        }

        /// <summary>
        /// The controller is created and started before the updaters are registered, so replies can
        /// route to ReceiveListKHMM and ReceiveListKM.
        /// </summary>
        void Awake()
        {
            Controller = new Controller.NewsController();
            Controller.StartController(this);
            Instance = this;
            RegisterUpdater(ReceiveListKHMM);
            RegisterUpdater(ReceiveListKM);

            // Loaded once per run because the fields are static; missing prefs default to "{}",
            // and a parse yielding null falls back to an empty JSON object.
            if (kmReadMessages == null)
            {
                var kmStr = PlayerPrefs.GetString(kmReadMessagesKey, "{}");
                kmReadMessages = SimpleJSON.JSON.Parse(kmStr);
                if (kmReadMessages == null)
                {
                    kmReadMessages = new SimpleJSON.JSONClass();
                }
            }

            if (khmmReadMessages == null)
            {
                var kmStr = PlayerPrefs.GetString(khmmReadMessagesKey, "{}");
                khmmReadMessages = SimpleJSON.JSON.Parse(kmStr);
                if (khmmReadMessages == null)
                {
                    khmmReadMessages = new SimpleJSON.JSONClass();
                }
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Destroys every row built by IECreateItemInCate and empties the tracking list.
        /// </summary>
        void ClearList()
        {
            for (int i = 0; i < lstItemInCate.Count; i++)
            {
                Destroy(lstItemInCate[i]);
            }
            lstItemInCate.Clear();
        }

        /// <summary>
        /// ClearList runs before the creatingItem check, so opening again while rows build still
        /// wipes existing rows but sends nothing. The dialog slides to (0, -8, 0) over 0.3 s while
        /// BackgroundHide shows for its default 0.5 s.
        /// </summary>
        public void OpenListKM()
        {
            ClearList();
            if (creatingItem) return;
            creatingItem = true;
            Dictionary<string, object> param = new Dictionary<string, object>();
            Controller.OnHandleEvent("Send_EVN7", param);
            EffectMain_LobbyViewScript.Instance.ShowBackgroundHide();
            lbl_tittle.text = LangHelper.GetText("txt_news_km").ToUpper();
            DialogHelper.FeatureEffect(Background.gameObject, new Vector3(0, -8, 0), null, 0.3f);
        }

        /// <summary>
        /// KHMM counterpart of OpenListKM, sending Send_EVN8 instead of Send_EVN7.
        /// </summary>
        public void OpenListKHMM()
        {
            ClearList();
            if (creatingItem) return;
            creatingItem = true;
            Dictionary<string, object> param = new Dictionary<string, object>();
            Controller.OnHandleEvent("Send_EVN8", param);
            EffectMain_LobbyViewScript.Instance.ShowBackgroundHide();
            lbl_tittle.text = LangHelper.GetText("txt_news_khmm").ToUpper();
            DialogHelper.FeatureEffect(Background.gameObject, new Vector3(0, -8, 0), null, 0.3f);
        }

        /// <summary>
        /// Expects param["news"] to hold a New[]; the row builder is wrapped with an
        /// OnIEnumeratorEnd and run through RunViewScript.
        /// </summary>
        void ReceiveListKHMM(Dictionary<string, object> param)
        {
            New[] anns = (New[])param["news"];
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = IECreateItemInCate(anns, end, false);
            IEnumeratorS ie_lsitannounce = new IEnumeratorS(ienu, end);
            RunViewScript(ie_lsitannounce);
        }

        void ReceiveListKM(Dictionary<string, object> param)
        {
            New[] anns = (New[])param["news"];
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = IECreateItemInCate(anns, end, true);
            IEnumeratorS ie_lsitannounce = new IEnumeratorS(ienu, end);
            RunViewScript(ie_lsitannounce);
        }

        /// <summary>
        /// Slides the dialog to y = 640 and makes the panel transparent when the slide ends.
        /// Resetting creatingItem lets the next open send a request even if rows were still
        /// building.
        /// </summary>
        public void CloseList()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            EffectMain_LobbyViewScript.Instance.ShowBackgroundHide();
            DialogHelper.FeatureEffect(Background.gameObject, new Vector3(0, 640, 0), delegate()
            {
                transform.GetComponent<UIPanel>().alpha = 0;
            }, 0.3f);
            lbl_NoResulft.gameObject.SetActive(false);
            creatingItem = false;
        }

        /// <summary>
        /// Builds rows 0.02 s apart at y = 180 - i*60 (i=0 at 180, i=3 at 0); each starts at scale
        /// zero and grows to one over 0.3 s with an OutBack ease, and even rows get a transparent
        /// background, odd rows an opaque one. An empty array shows the no-results text;
        /// creatingItem is reset even if the view is destroyed.
        /// </summary>
        IEnumerator IECreateItemInCate(New[] anns, OnIEnumeratorEnd end, bool isKm)
        {
            if (!isdestroyed)
            {
                int totals = anns.Length;
                if (totals > 0)
                {
                    lbl_NoResulft.gameObject.SetActive(false);
                    for (int i = 0; i < totals; i++)
                    {
                        GameObject ObjPrf_item = prf_msg_system;
                        GameObject itemInCate = (GameObject)Instantiate(ObjPrf_item, Vector3.zero, Quaternion.identity);
                        itemInCate.transform.parent = ScrollItemInCate.transform;
                        itemInCate.transform.localScale = Vector3.one;
                        itemInCate.transform.localPosition = new Vector3(0, 180 - i * 60, 0);
                        itemInCate.transform.localScale = Vector3.zero;
                        lstItemInCate.Add(itemInCate);
                        // The "new" badge shows when the id is missing from the matching read
                        // list.
                        var isNew = isKm ? !IsReadKmMessage(anns[i]) : !IsReadKhmmMessage(anns[i]);
                        itemInCate.transform.FindChild("new").gameObject.SetActive(isNew);
                        itemInCate.transform.FindChild("hot").gameObject.SetActive(false);
                        var deleteBtn = itemInCate.transform.FindChild("deleteBtn").gameObject;
                        deleteBtn.SetActive(false);

                        string str = anns[i].Title;
                        // Titles are cut to 53 characters on 4:3 screens and 62 otherwise, plus
                        // "..."; a 70-character title on a 16:9 screen becomes 62 characters +
                        // "..." = 65.
                        if ((float)((decimal)Screen.width / ((decimal)Screen.height / 1)) == 4f / 3f)
                        {
                            if (str.Length > 53)
                            {
                                str = str.Substring(0, 53) + "...";
                            }
                        }
                        else
                        {
                            if (str.Length > 62)
                            {
                                str = str.Substring(0, 62) + "...";
                            }
                        }
                        itemInCate.transform.FindChild("Label").GetComponent<UILabel>().text = str;

                        string _id = anns[i].NewId.Clone().ToString();
                        string _title = anns[i].Title.Clone().ToString();
                        string _url = anns[i].Url.Clone().ToString();
                        setItemCallback(itemInCate, _id, _title, _url, isKm);

                        Tweener itemTwe = itemInCate.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
                        if (i % 2 == 0)
                        {
                            TweenAlpha.Begin(itemInCate.transform.FindChild("background").gameObject, 0, 0);
                        }
                        else
                        {
                            TweenAlpha.Begin(itemInCate.transform.FindChild("background").gameObject, 0, 1);
                        }
                        yield return new WaitForSeconds(0.02f);
                    }
                }
                else
                {
                    lbl_NoResulft.gameObject.SetActive(true);
                    lbl_NoResulft.text = LangHelper.GetText("txt_no_news");
                }
                end.OnEnd(this);
            }
            creatingItem = false;
        }

        /// <summary>
        /// Adds a click handler that marks the id read in the list chosen by isKm, hides the row's
        /// "new" badge and opens title and URL in the promotion web view. Each row is a fresh
        /// instance, so it gets one handler.
        /// </summary>
        void setItemCallback(GameObject itemInCate, string id, string _title, string _url, bool isKm)
        {
            Debug.Log("set item call back " + _title + ", " + _url);
            UIEventListener.Get(itemInCate).onClick += delegate (GameObject sender)
            {
                if (isKm) AddReadKmMessageId(id);
                else AddReadKhmmMessageId(id);
                itemInCate.transform.FindChild("new").gameObject.SetActive(false);
                PromotionWebViewScript.GetInstance().OpenPromotionWebView_Click(_title, _url);
            };
        }
    }
}
