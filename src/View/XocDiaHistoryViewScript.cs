/*
 * Shows the player's bet history list and a tally of winning slots. Opening the panel requests
 * history through XocDiaHistoryController, which reports back through the ShowHistoryItem and
 * ShowLoading updaters registered in Start. Each record fills or reuses a pooled row and appends
 * its winning ids to listResult. After each record, the six slot counters are recounted over up to
 * 100 results. Records arriving while the panel is closed are ignored.
 */
using UnityEngine;
using System.Collections;
using Model;
using Model.Object;
using Model.Helper;
using DG.Tweening;
using Controller;
using System.Collections.Generic;

namespace View
{
    public class XocDiaHistoryViewScript : ViewScript
    {
        public static XocDiaHistoryViewScript Instance;

        /// <summary>
        /// Rows are kept after closing and reused by index, so one row exists for each index ever
        /// shown.
        /// </summary>
        public List<XocDiaHistoryItemViewScript> ListItems = new List<XocDiaHistoryItemViewScript>();
        public Object HistoryItemPreafb;
        public UIScrollView HistoryScrollView;
        public GameObject HistoryButton;
        public GameObject CloseHistoryButton;
        public UIWidget HistoryContainer;
        public GameObject Background;
        public GameObject Loading;
        /// <summary>
        /// Set by OpenHistory and cleared by CloseHistory; ShowHistoryItem drops records while it
        /// is false.
        /// </summary>
        bool is_open;

        [Header("Cac doi tuong dung de hien thi thong ke 100 van dau")]
        public GameObject cuaChan;
        public GameObject cuaLe;
        public GameObject cuaphu4Do;
        public GameObject cuaPhu4Trang;
        public GameObject cuaPhu3Trang1Do;
        public GameObject cuaPhu3Do1Trang;
        static Dictionary<string, int> agr;
        /// <summary>
        /// Winning slot ids of each shown record, in arrival order; cleared when a record with
        /// index 0 arrives.
        /// </summary>
        List<string[]> listResult = new List<string[]>();

        void Awake()
        {
            UIEventListener.Get(HistoryButton).onClick += OpenHistory;
            UIEventListener.Get(CloseHistoryButton).onClick += CloseHistory;
            // Only the first instance becomes the static Instance; later ones keep their click
            // handlers but cannot be reached through it.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        // Use this for initialization
        void Start()
        {
            Controller = new XocDiaHistoryController();
            Controller.StartController(this);

            RegisterUpdater(ShowHistoryItem);
            RegisterUpdater(ShowLoading);

        }

        /// <summary>
        /// Returns the list to its top and calls ShowOrHideContainer(true, false) on
        /// HistoryAndStatisticalManager before each request.
        /// </summary>
        void Reset()
        {			
			ResetScrollView();
            HistoryAndStatisticalManager.Instance.ShowOrHideContainer(true, false);
        }

        public void ResetScrollView()
        {
            HistoryScrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
            HistoryScrollView.transform.localPosition = new Vector2(0, -50);
        }

        /// <summary>
        /// Index 0 starts a new listing, so earlier results are discarded before the row coroutine
        /// runs. The statistics coroutine is started right after it, on every record.
        /// </summary>
        void ShowHistoryItem(Dictionary<string, System.Object> param)
        {
            if (!is_open)
            {
                return;
            }
            OnIEnumeratorEnd ie = new OnIEnumeratorEnd();
            if ((int)param["index"] == 0)
            {
                listResult.Clear();
            }
            IEnumeratorS e = new IEnumeratorS(ShowHistoryItemThread(param, ie), ie);
            RunViewScript(e, false);
            ViewStatistical();
        }

        IEnumerator ShowHistoryItemThread(Dictionary<string, System.Object> param, OnIEnumeratorEnd onend)
        {
            int index = (int)param["index"];
            GameProtocol.XOD.XOD10_Response.Record record = (GameProtocol.XOD.XOD10_Response.Record)param["record"];
            XocDiaHistoryItemViewScript item = null;
            if (index < ListItems.Count)
            {
                item = ListItems[index];
            }
            else
            {
                GameObject go = Instantiate(HistoryItemPreafb) as GameObject;
                item = go.GetComponent<XocDiaHistoryItemViewScript>();
                ListItems.Add(item);
                item.transform.parent = HistoryScrollView.transform;
                item.transform.localScale = Vector3.one;
            }
            item.GetComponent<UIWidget>().alpha = 1;
            item.gameObject.SetActive(true);
            // Rows are spaced 132 units apart, going down from 90: index 0 sits at 90 and index 2
            // at -174.
            item.transform.localPosition = new Vector3(0, 90 - index * 132, 0);
            // The displayed number is one-based; the time uses a 12-hour clock with an AM/PM
            // designator.
            item.ShowItem(index + 1, record.Time.ToString("MM/dd/yyyy"), record.Time.ToString("hh:mm tt"), record.TableId, record.Bets, record.WinLoseCash, record.Result);
            listResult.Add(record.Result);
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// Sets the loading indicator from param["is_show"] inside a view coroutine.
        /// </summary>
        void ShowLoading(Dictionary<string, System.Object> param)
        {
            OnIEnumeratorEnd ie = new OnIEnumeratorEnd();
            IEnumeratorS e = new IEnumeratorS(ShowLoadingThread(param, ie), ie);
            RunViewScript(e, false);
        }

        private IEnumerator ShowLoadingThread(Dictionary<string, System.Object> param, OnIEnumeratorEnd onend)
        {
            bool is_show = (bool)param["is_show"];
            Loading.SetActive(is_show);
            yield return null;
            onend.OnEnd(this);
        }

        /// <summary>
        /// Shows the loading indicator and marks the panel open before sending the request, so
        /// records that arrive in reply are not dropped.
        /// </summary>
        public void OpenHistory(GameObject sender)
        {
            Loading.SetActive(true);
            is_open = true;
            HistoryContainer.alpha = 1;
            DialogHelper.PopupEffect(Background, Vector3.one, false, null, 0.3f);
            Reset();
            Controller.OnHandleEvent("XOD10GetHistory", null);
        }

        void CloseHistory(GameObject sender)
        {
            is_open = false;
            // The container is hidden only after the 0.3 second shrink finishes, while the rows
            // are disabled at once.
            DialogHelper.PopupEffect(Background, Vector3.zero, true, delegate
            {
                HistoryContainer.alpha = 0;
            }, 0.3f);
            for (int i = 0; i < ListItems.Count; i++)
            {
                ListItems[i].GetComponent<UIWidget>().alpha = 0;
                ListItems[i].gameObject.SetActive(false);
            }
        }

        void ViewStatistical()
        {
            OnIEnumeratorEnd ie = new OnIEnumeratorEnd();
            IEnumeratorS e = new IEnumeratorS(ViewStatisticalThread(ie), ie);
            RunViewScript(e, false);
        }

        IEnumerator ViewStatisticalThread(OnIEnumeratorEnd end)
        {
            if (listResult.Count == 0)
            {
                yield return null;
            }
            // Only the first 100 results, in arrival order, are counted.
            int max = listResult.Count;
            if (max > 100)
            {
                max = 100;
            }
            int countCuaChinhChan = 0;
            int countCuaChinhLe = 0;
            int countCuaPhu4Do = 0;
            int countCuaPhu4Trang = 0;
            int countCuaPhu3Do1Trang = 0;
            int countCuaPhu3Trang1Do = 0;
            for (int i = 0; i < max; i++)
            {
                foreach (string str in listResult[i])
                {
                    // One record can add to several counters; ids other than the six known ones
                    // are skipped.
                    switch (str)
                    {
                        case "S_EVEN":
                            countCuaChinhChan++;
                            break;
                        case "S_ODD":
                            countCuaChinhLe++;
                            break;
                        case "S_40":
                            countCuaPhu4Do++;
                            break;
                        case "S_04":
                            countCuaPhu4Trang++;
                            break;
                        case "S_31":
                            countCuaPhu3Do1Trang++;
                            break;
                        case "S_13":
                            countCuaPhu3Trang1Do++;
                            break;
                    }
                }
            }
            // Main slots show their counts on CuaChinh components and side slots on CuaVi
            // components, so each target object must carry the matching component.
            ViewCountCuaChinh(cuaChan, countCuaChinhChan);
            ViewCountCuaChinh(cuaLe, countCuaChinhLe);
            ViewCountCuaPhu(cuaphu4Do, countCuaPhu4Do);
            ViewCountCuaPhu(cuaPhu4Trang, countCuaPhu4Trang);
            ViewCountCuaPhu(cuaPhu3Do1Trang, countCuaPhu3Do1Trang);
            ViewCountCuaPhu(cuaPhu3Trang1Do, countCuaPhu3Trang1Do);
            yield return null;
            end.OnEnd(this);
        }


        void ViewCountCuaPhu(GameObject cuaPhu, int countSoCua)
        {
            CuaVi cuaChinh = cuaPhu.GetComponent<CuaVi>();
            cuaChinh.SetCount(countSoCua);
        }

        void ViewCountCuaChinh(GameObject cuaChinh, int count)
        {
            CuaChinh cuaChan = cuaChinh.GetComponent<CuaChinh>();
            cuaChan.SetCount(count);
        }        
    }
}
