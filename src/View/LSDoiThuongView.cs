/*
 * Shows a two-tab history of exchange requests and lets the player cancel pending ones. The view
 * sends requests through its controller as an event name plus a parameter dictionary; responses
 * arrive in the three registered updaters, which read the result code and hand the UI work to
 * coroutines run by RunViewScript. Opening slides the panel in and selects the first tab, the
 * category response names the tabs and remembers the first category URL, and each record response
 * rebuilds the rows under RecordParent. A confirmed cancel sends the row's request id, and its
 * response updates the balance and reloads the current tab.
 */
namespace View
{
    using GameProtocol.PRX;
    using Model;
    using Model.Helper;
    using Model.Object;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class LSDoiThuongView : ViewScript
    {
        public GameObject Background;
        public GameObject btnExit;
        /// <summary>
        /// URL of the category last requested by a tab click or by the category response; a cancel
        /// response reloads records from this URL.
        /// </summary>
        private string currentTabURL = string.Empty;
        private float FADE_DURATION = 0.2f;
        public static LSDoiThuongView Instance;
        private List<ExchangeCate> ListCate = new List<ExchangeCate>();
        public List<UILabel> ListColName = new List<UILabel>();
        /// <summary>
        /// Cancel buttons in row order, one per bound record whatever its state, so index i lines
        /// up with ListRecord_Items_Client[i] in CancelHistoryClick.
        /// </summary>
        private List<GameObject> ListButtonCancel = new List<GameObject>();
        private List<PRX_CashoutHistory_Response.ExItemHistory> ListRecord_Items_Client = new List<PRX_CashoutHistory_Response.ExItemHistory>();
        public List<GameObject> ListTab = new List<GameObject>();
        public GameObject LoadingEffect;
        public UISprite BlockSpam;
        public UIWidget LSDoiThuong;
        public UIWidget ContentContainer;
        public GameObject LSRecordPrefab;
        private float MOVE_DURATION = 0.3f;
        public GameObject ObjNoData;
        public GameObject RecordParent;
        /// <summary>
        /// Off-screen resting position that the background slides up from when opening and back
        /// down to when closing.
        /// </summary>
        private Vector3 startFloatPos = new Vector3(0f, -700f, 0f);

        private void Awake()
        {
            Instance = this;
            this.Controller = new Controller.LSDoiThuongController();
            this.Controller.StartController(this);
            // Updaters for the category list, the record list and the cancel result.
            RegisterUpdater(new UIUpdateEvent(this.GetQueryListCate));
            RegisterUpdater(new UIUpdateEvent(this.GetQueryRecords));
            RegisterUpdater(new UIUpdateEvent(this.GetCancelResponse));
            for (int i = 0; i < this.ListTab.Count; i++)
            {
                UIEventListener.Get(this.ListTab[i]).onClick += new UIEventListener.VoidDelegate(this.TabClick);
                // Only the first tab starts with its highlight child visible, matching
                // Open_LSDoiThuong selecting tab 0.
                if (i != 0)
                {
                    this.ListTab[i].transform.GetChild(0).GetComponent<UISprite>().alpha = 0f;
                }
            }
            UIEventListener.Get(this.btnExit).onClick += new UIEventListener.VoidDelegate(this.Close_LSDoiThuong);
        }

        public void BindingData_Tab(List<PRX_CashoutHistory_Response.ExItemHistory> ListRecord_Items_Client_temp)
        {
            // Rebuilds from scratch: the scroll view returns to the top, old cancel-button
            // references are dropped and previous rows destroyed before new ones are instantiated.
            this.RecordParent.GetComponent<UIScrollView>().ResetPosition();
            this.ListButtonCancel = new List<GameObject>();
            this.DestroyChildLS();
            if (ListRecord_Items_Client_temp.Count > 0)
            {
                this.ObjNoData.SetActive(false);
                int num = 0;
                int num2 = 0;
                while (num < ListRecord_Items_Client_temp.Count)
                {
                    GameObject obj2 = UnityEngine.Object.Instantiate<GameObject>(this.LSRecordPrefab) as GameObject;
                    obj2.transform.parent = this.RecordParent.transform;
                    // Rows stack downward 90 units apart starting at y=130: the first sits at 130,
                    // the second at 40, the third at -50.
                    obj2.transform.localPosition = new Vector3(0f, (float) (130 + num2), 0f);
                    obj2.transform.localScale = new Vector3(1f, 1f, 1f);
                    LSDoiThuongRecord component = obj2.GetComponent<LSDoiThuongRecord>();
                    // Every space in the time text becomes a line break.
                    component.TimeLb.text = ListRecord_Items_Client_temp[num].Time.Replace(" ", "\n");
                    UITexture cardTypeTx = component.CardTypeTx;
                    if (cardTypeTx != null)
                    {
                        base.StartCoroutine(UpdateAvatarHelper.UpdateAvatar(cardTypeTx, ListRecord_Items_Client_temp[num].Url));
                    }
                    component.CardTypeLb.text = ListRecord_Items_Client_temp[num].Carrier;
                    // Added for every row, not just pending ones, so indices stay aligned with the
                    // record list.
                    this.ListButtonCancel.Add(component.CancelBtn);
                    int state = ListRecord_Items_Client_temp[num].State;
                    // State 0 is the only case that wires the cancel click and shows the
                    // exchanging label; 1 shows the cash-in button and card info; 2 shows the
                    // canceled label; 3 shows the done label together with card info. Any other
                    // value leaves the prefab's defaults.
                    switch (state)
                    {
                        case 0:
                        {
                            component.CancelBtn.gameObject.SetActive(true);
                            UIEventListener.Get(component.CancelBtn).onClick += new UIEventListener.VoidDelegate(this.CancelHistoryClick);
                            component.CardResultLb.gameObject.SetActive(true);
                            component.CardResultLb.text = LangHelper.GetText("exchange_history_item_state_exchanging");
                            component.CashInBtn.SetActive(false);
                            component.CardInfoLb.gameObject.SetActive(false);
                            Vector3 localPosition = component.CardResultLb.transform.localPosition;
                            // The result label moves to x=220 in the states where card info is
                            // hidden.
                            component.CardResultLb.transform.localPosition = new Vector3(220f, localPosition.y, localPosition.z);
                            break;
                        }
                        case 1:
                        {
                            component.CancelBtn.gameObject.SetActive(false);
                            component.CardResultLb.gameObject.SetActive(false);
                            component.CardResultLb.text = LangHelper.GetText("exchange_history_item_state_successed");
                            component.CashInBtn.SetActive(true);
                            component.CardInfoLb.gameObject.SetActive(true);
                            break;
                        }
                        case 2:
                        {
                            component.CancelBtn.gameObject.SetActive(false);
                            component.CardResultLb.gameObject.SetActive(true);
                            component.CardResultLb.text = LangHelper.GetText("exchange_history_item_state_canceled");
                            component.CashInBtn.SetActive(false);
                            component.CardInfoLb.gameObject.SetActive(false);
                            Vector3 vector2 = component.CardResultLb.transform.localPosition;
                            component.CardResultLb.transform.localPosition = new Vector3(220f, vector2.y, vector2.z);
                            break;
                        }
                        case 3:
                        {
                            component.CancelBtn.gameObject.SetActive(false);
                            component.CardResultLb.gameObject.SetActive(true);
                            component.CardResultLb.text = LangHelper.GetText("quick_cash_out_history_done");
                            component.CashInBtn.SetActive(false);
                            component.CardInfoLb.gameObject.SetActive(true);
                            break;
                        }
                    }
                    // Card info and the row's code, serial, carrier and request id are filled for
                    // every state, even where the info label is hidden.
                    component.CardInfoLb.text = "MT: " + ListRecord_Items_Client_temp[num].Code + "\nSN: " + ListRecord_Items_Client_temp[num].Seri;
                    component.Code = ListRecord_Items_Client_temp[num].Code;
                    component.Seri = ListRecord_Items_Client_temp[num].Seri;
                    component.Carrier = ListRecord_Items_Client_temp[num].Carrier;
                    component.RequestId = ListRecord_Items_Client_temp[num].RequestId;
                    // The last row hides its separator line.
                    if (num == (ListRecord_Items_Client_temp.Count - 1))
                    {
                        component.Line.SetActive(false);
                    }
                    // Fades the container back in after it was hidden when the request was sent;
                    // the tween is restarted once per row.
                    TweenAlpha.Begin(this.ContentContainer.gameObject, this.FADE_DURATION, 1f);
                    num++;
                    num2 -= 90;
                }
            }
            else
            {
                // An empty list, which an error response also produces, keeps the rows hidden and
                // fades in the no-data marker instead.
                this.ContentContainer.alpha = 0f;
                this.ObjNoData.SetActive(true);
                TweenAlpha.Begin(this.ObjNoData, this.FADE_DURATION, 1f);
            }
        }

        public void CancelHistoryClick(GameObject sender)
        {
            // On confirmation the sender is matched against ListButtonCancel and the record at the
            // same index supplies the request id; the lookup runs at confirm time, so it reads the
            // record list current at that moment.
            PopupViewScript.GetInstance().ShowFullPopup(LangHelper.GetText("cash_out_history_cancel_title"), delegate {
                for (int i = 0; i < this.ListButtonCancel.Count; i++)
                {
                    if (this.ListButtonCancel[i] == sender)
                    {
                        this.SendRequest_CancelHistory(this.ListRecord_Items_Client[i].RequestId);
                        break;
                    }
                }
            }, null, "cash_out_history_ok", "cash_out_history_cancel", -1, string.Empty, -1);
        }

        public void Close_LSDoiThuong(GameObject sender)
        {
            // BlockSpam stays on for the 0.3 s slide-out and is turned off in the finish callback.
            this.BlockSpam.gameObject.SetActive(true);
            TweenPosition position = TweenPosition.Begin(this.Background, 0.3f, this.startFloatPos);
            // NGUI's Begin reuses the tween component already on the object, so clearing
            // onFinished drops the open callback that would otherwise reselect tab 0 when this
            // slide ends.
            position.onFinished.Clear();
            position.AddOnFinished(delegate {
                this.LSDoiThuong.alpha = 0f;
                this.DestroyChildLS();
                this.BlockSpam.gameObject.SetActive(false);
            });
        }

        public void DestroyChildLS()
        {
            // Matching rows are collected first and destroyed in a second pass, so the loop over
            // childCount is not affected by destruction; only children with the prefab clone name
            // are removed, and any other children of RecordParent remain.
            List<Transform> list = new List<Transform>();
            for (int i = 0; i < this.RecordParent.transform.childCount; i++)
            {
                if (this.RecordParent.transform.GetChild(i).gameObject.name == "LSDoiThuong-Record(Clone)")
                {
                    list.Add(this.RecordParent.transform.GetChild(i));
                }
            }
            for (int j = 0; j < list.Count; j++)
            {
                if (list[j].name == "LSDoiThuong-Record(Clone)")
                {
                    UnityEngine.Object.Destroy(list[j].gameObject);
                }
            }
        }

        private void Destroy()
        {
            Instance = this;
        }

        public void GetCancelResponse(Dictionary<string, object> data)
        {
            // Code 0 means success and carries the new cashGold; any other code carries a message.
            // -1 stays as the marker for no balance update.
            short num = (short) data["code"];
            string param = string.Empty;
            long cashGold = -1L;
            if (num == 0)
            {
                cashGold = (long) data["cashGold"];
            }
            else
            {
                param = (string) data["message"];
            }
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            // The popup, balance and reload work runs in a coroutine started by RunViewScript,
            // which signals OnEnd after one frame.
            IEnumeratorS s = new IEnumeratorS(this.GetCancelResponse(param, cashGold, end), end);
            base.RunViewScript(s, false);
        }

        private IEnumerator GetCancelResponse(string msg, long cashGold, OnIEnumeratorEnd onend)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "ok_default", -1, string.Empty, -1);
            }
            if (cashGold != -1L)
            {
                // The returned value is stored into CASH_SILVER, and then the footer is refreshed
                // with both balances.
                Model.Helper.ClientHelper.UserInfo.CASH_SILVER = cashGold;
                FooterViewScript.Instance.UpdateMoneyUser(Model.Helper.ClientHelper.UserInfo.CASH_GOLD, Model.Helper.ClientHelper.UserInfo.CASH_SILVER);
            }
            // The current tab is reloaded whether or not the cancel succeeded, so the row picks up
            // its new state.
            this.SendRequest_ListRecordByCate(this.currentTabURL);
            yield return null;
            onend.OnEnd(this);
        }

        public void GetQueryListCate(Dictionary<string, object> data)
        {
            short num = (short) data["code"];
            string str = string.Empty;
            if (num == 0)
            {
                // On success the cached categories are replaced; on error the previous list is
                // kept and passed on unchanged.
                ExchangeCate[] cateArray = (ExchangeCate[]) data["listCate"];
                this.ListCate.Clear();
                for (int i = 0; i < cateArray.Length; i++)
                {
                    this.ListCate.Add(cateArray[i]);
                }
            }
            else
            {
                str = (string) data["message"];
            }
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS s = new IEnumeratorS(this.SendToMainThread_ListCate(str, this.ListCate, end), end);
            base.RunViewScript(s, false);
        }

        public void GetQueryRecords(Dictionary<string, object> data)
        {
            short num = (short) data["code"];
            string param = string.Empty;
            // Reset first so that an error response binds an empty list and shows the no-data
            // marker.
            this.ListRecord_Items_Client = new List<PRX_CashoutHistory_Response.ExItemHistory>();
            if (num == 0)
            {
                this.ListRecord_Items_Client = (List<PRX_CashoutHistory_Response.ExItemHistory>) data["listItems"];
            }
            else
            {
                param = (string) data["message"];
            }
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            IEnumeratorS s = new IEnumeratorS(this.SendToMainThread_ListRecord(param, this.ListRecord_Items_Client, end), end);
            base.RunViewScript(s, false);
        }

        private void Start()
        {
        }

        public void StartScene()
        {
            // Tab 0's records are requested by the category response, and also by the slide-in's
            // TabClick if categories are already cached when the slide ends.
            this.SendRequest_ListCate();
            this.Open_LSDoiThuong();
        }

        public void Open_LSDoiThuong()
        {
            // Snaps to the off-screen position first so every open animates from the same start.
            this.Background.transform.localPosition = this.startFloatPos;
            this.LSDoiThuong.alpha = 1f;
            TweenPosition position = TweenPosition.Begin(this.Background, 0.3f, Vector3.zero);
            position.onFinished.Clear();
            position.AddOnFinished(delegate {
                this.TabClick(this.ListTab[0].gameObject);
            });
        }

        public void SendRequest_CancelHistory(int requestID)
        {
            this.ContentContainer.alpha = 0f;
            this.LoadingEffect.SetActive(true);
            Dictionary<string, object> param = new Dictionary<string, object> {
                { 
                    "requestID",
                    requestID
                }
            };
            // The result arrives in GetCancelResponse, which then reloads the current tab.
            this.Controller.OnHandleEvent("COU1CancelHistory_Request", param);
        }

        public void SendRequest_ListCate()
        {
            this.ContentContainer.alpha = 0f;
            this.LoadingEffect.SetActive(true);
            Dictionary<string, object> param = new Dictionary<string, object>();
            this.Controller.OnHandleEvent("PRX112LSDoiThuong_Request", param);
        }

        public void SendRequest_ListRecordByCate(string url)
        {
            // Content stays hidden and the loading indicator visible until
            // SendToMainThread_ListRecord binds the response and turns the indicator off.
            this.ContentContainer.alpha = 0f;
            this.LoadingEffect.SetActive(true);
            Dictionary<string, object> param = new Dictionary<string, object> {
                { 
                    "url",
                    url
                }
            };
            this.Controller.OnHandleEvent("PRX113LSRecord_Request", param);
        }

        private IEnumerator SendToMainThread_ListCate(string msg, List<ExchangeCate> ListCate, OnIEnumeratorEnd onend)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "ok_default", -1, string.Empty, -1);
            }
            // Only as many tabs as both lists allow are renamed; e.g. 2 tabs and 3 categories
            // rename 2. The first category becomes current and its records are requested.
            for (int i = 0; i < this.ListTab.Count && i < ListCate.Count; i++)
            {
                this.ListTab[i].name = ListCate[i].CateName;
                if (i == 0)
                {
                    this.currentTabURL = ListCate[i].Url;
                    this.SendRequest_ListRecordByCate(this.currentTabURL);
                }
            }
            yield return null;
            onend.OnEnd(this);
        }

        private IEnumerator SendToMainThread_ListRecord(string msg, List<PRX_CashoutHistory_Response.ExItemHistory> ListRecord_Items_Client, OnIEnumeratorEnd onend)
        {
            if (!string.IsNullOrEmpty(msg))
            {
                PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "ok_default", -1, string.Empty, -1);
            }
            this.BindingData_Tab(ListRecord_Items_Client);
            this.LoadingEffect.SetActive(false);
            yield return null;
            onend.OnEnd(this);
        }

        public void TabClick(GameObject sender)
        {
            for (int i = 0; i < this.ListTab.Count; i++)
            {
                // Only tabs whose first child is named ActiveBackground are handled; the clicked
                // tab fades that child in and the others fade it out.
                GameObject gameObject = this.ListTab[i].transform.GetChild(0).gameObject;
                if (gameObject.name == "ActiveBackground")
                {
                    if (this.ListTab[i] == sender)
                    {
                        TweenAlpha.Begin(gameObject, 0.3f, 1f);
                        // Column headers are set only for the first two tabs; any further tab
                        // keeps whatever headers were shown before.
                        if (i == 0)
                        {
                            this.ListColName[0].text = LangHelper.GetText("exchange_history_thecao_col_1");
                            this.ListColName[1].text = LangHelper.GetText("exchange_history_thecao_col_2");
                            this.ListColName[2].text = LangHelper.GetText("exchange_history_thecao_col_3");
                        }
                        else if (i == 1)
                        {
                            this.ListColName[0].text = LangHelper.GetText("exchange_history_vatpham_col_1");
                            this.ListColName[1].text = LangHelper.GetText("exchange_history_vatpham_col_2");
                            this.ListColName[2].text = LangHelper.GetText("exchange_history_vatpham_col_3");
                        }
                        // Records are requested only when a category exists for this tab index, so
                        // a click before the category response arrives only changes the
                        // highlights.
                        if (i < this.ListCate.Count)
                        {
                            this.currentTabURL = this.ListCate[i].Url;
                            this.SendRequest_ListRecordByCate(this.currentTabURL);
                        }
                    }
                    else
                    {
                        TweenAlpha.Begin(gameObject, 0.3f, 0f);
                    }
                }
            }
        }
    }
}
