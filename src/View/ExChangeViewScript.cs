/*
 * Drives the exchange screen: a row of categories, a grid of items for the chosen category, and a
 * confirm-then-redeem flow. Requests go through an ExChangeController via OnHandleEvent, and
 * replies come back through the five handlers registered in Awake. Opening sends SendPRX110;
 * ReceivePRX110 builds the categories, selects the first and sends SendPRX111; ReceivePRX111
 * builds the item grid and chains image downloads. An item click leads to a confirm popup whose OK
 * sends SendCOU0, and ShowCashExChange reports the result and updates silver. Shared fields such
 * as strCateName, isClickCate, indexItem and the grid cursor link these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using GameProtocol.PRX;
using Model.Helper;

namespace View
{
    public class ExChangeViewScript : ViewScript
    {
        /// <summary>
        /// Last coroutine built by a receive handler. Each one is wrapped with an OnIEnumeratorEnd
        /// and passed to RunViewScript.
        /// </summary>
        IEnumerator ienu;
        Model.Object.IEnumeratorS ienus1;
        public static ExChangeViewScript Instance;
        public UISprite background, scrollbar;
        public UISprite Loading;
        public UILabel lbl_NoResult;
        #region cate
        [Header("CATE")]
        public UIScrollView ScrollViewCate;
        public GameObject prf_CateExChange;
        public GameObject Obj_Prf_Cate;
        /// <summary>
        /// Position of the selected category in lstCate, sent as "index" with SendPRX111.
        /// </summary>
        int indexCate = 0;
        #endregion
        #region item in cate
        [Header("Item In Cate")]
        public UIScrollView ScrollViewItemInCate;
        public GameObject prf_ItemInCate;
        public GameObject Obj_Prf_Item;
        public UIAtlas AtlasItem;
        #endregion
        #region excute
        /// <summary>
        /// Grid cursor for placing items: column runs from 0 to 3, and x and y give the start of
        /// the current row. These values persist between calls and are reset only by
        /// DestroyItemInCate.
        /// </summary>
        int column = 0;
        int indexItem = 0;
        /// <summary>
        /// Name of the selected category. Item replies whose strCateName differs are dropped, and
        /// Close clears this name so that late replies are dropped too.
        /// </summary>
        string strCateName = "";
        /// <summary>
        /// Gate for ClickCate; it is false while categories or items are being built.
        /// </summary>
        bool isClickCate = false;
        /// <summary>
        /// Set by DestroyCate and DestroyItemInCate while they clear children. The show coroutines
        /// poll these flags before building.
        /// </summary>
        bool resetting = false;
        bool resettingCate = false;
        /// <summary>
        /// Cleared on close so that StartLoadingImage stops its download chain.
        /// </summary>
        bool show = false;
        /// <summary>
        /// Category layout: category j is placed at pos + j * width. With the defaults, the first
        /// three sit at x = -222, 224 and 670.
        /// </summary>
        int pos = -222;
        int width = 446;
        bool isClose = false;

        #endregion
        //config
        List<GameObject> lstCate = new List<GameObject>();
        /// <summary>
        /// Item grid origin and column spacing. Rows are 230 apart.
        /// </summary>
        int x = -350;
        int y = 130;
        int space = 230;
        List<GameObject> lstItemInCate = new List<GameObject>();

        /// <summary>
        /// The controller is started with this view before the reply handlers are registered.
        /// Instance is set only afterwards, so it is still unset during StartController.
        /// </summary>
        private void Awake()
        {
            Controller = new Controller.ExChangeController();
            Controller.StartController(this);
            Instance = this;

            RegisterUpdater(ReceivePRX110);
            RegisterUpdater(ReceivePRX111);
            RegisterUpdater(ShowPopUpConfirmExChange);
            RegisterUpdater(ShowCashExChange);
            RegisterUpdater(ChangeAtlas);
        }

        void Start()
        {
            base.Start();
            // On a 4:3 screen the layout is narrowed: the category container becomes 798 wide,
            // item columns start at -310 with 206 spacing, and categories start at -200 with 400
            // spacing. The prefab's widget and background are resized to 395, so every category
            // instantiated afterwards uses the narrow size.
            if (((float)((decimal)Screen.width / ((decimal)Screen.height / 1m))) == 1.3333334f)
            {
                ScrollViewCate.transform.parent.GetComponent<UISprite>().width = 798;
                ScrollViewCate.GetComponent<UIPanel>().UpdateAnchors();
                x = -310;
                space = 206;
                scrollbar.transform.localPosition = new Vector3(400, -85, 0);
                pos = -200;
                width = 400;
                prf_CateExChange.transform.FindChild("widget").GetComponent<UIWidget>().width = 395;
                prf_CateExChange.transform.FindChild("widget").transform.FindChild("background").GetComponent<UISprite>().width = 395;

            }
        }

        #region Show
        #region EXCHANGE
        /// <summary>
        /// Open ExChange
        /// </summary>
        public void OpenExChange()
        {
            // isClose is reset so that a later close runs again. isClickCate is set before the
            // category request goes out.
            isClose = false;
            show = true;
            EffectMain_LobbyViewScript.Instance.ShowBackgroundHide(0.5f);
            transform.GetComponent<UIPanel>().alpha = 1f;
            Model.Helper.DialogHelper.FeatureEffect(background.gameObject, Vector3.zero, null, 0.3f);
            isClickCate = true;
            Controller.OnHandleEvent("SendPRX110", null);
        }
        /// <summary>
        /// Waitting for load all cate then close
        /// </summary>
        public void CloseExChange()
        {
            // show is cleared first so that any running image chain stops at its next step.
            show = false;
            if (ImageLoadHelperTLMN.Instance.isLoadImg)
            {
                // If images are loading, the view closes once after 0.2s; otherwise the loop in
                // waittingAndClose is used.
                StartCoroutine(waittingClose());
            }
            else
            {
                StartCoroutine(waittingAndClose());
            }
        }
        IEnumerator waittingClose()
        {
            yield return new WaitForSeconds(0.2f);
            if (!isdestroyed)
            {
                Close();
            }
        }

        IEnumerator waittingAndClose()
        {
            // Close sets isClose, so this loop closes once, waits 0.5s and ends on its next pass.
            // It also ends as soon as the view is destroyed.
            while (!IsDestroyed)
            {
                if (!isClose)
                {
                    if (ImageLoadHelperTLMN.Instance.isLoadImg)
                    {
                        yield return new WaitForSeconds(0.2f);
                    }
                    Close();
                    yield return new WaitForSeconds(0.5f);
                }
                else
                {
                    yield break;
                }
            }
        }


        void Close()
        {
            isClose = true;
            EffectMain_LobbyViewScript.Instance.ShowBackgroundHide(0.5f);
            strCateName = "";
            // The background slides to (0, -640, 0) over 0.3s. Only after that is the panel hidden
            // and both lists destroyed.
            Model.Helper.DialogHelper.FeatureEffect(background.gameObject, new Vector3(0, -640f, 0), delegate
            {
                transform.GetComponent<UIPanel>().alpha = 0f;
                DestroyCate();
                DestroyItemInCate();
            }, 0.3f);

        }
        #endregion
        #region PRX110
        /// <summary>
        /// Nhận danh sách cate để show
        /// </summary>
        void ReceivePRX110(Dictionary<string, object> param)
        {
            // ExchangeCates must hold an ExchangeCate[]; any other type makes this cast throw
            // InvalidCastException.
            var lstCateExchange = (ExchangeCate[])param["ExchangeCates"];
            Model.Object.OnIEnumeratorEnd b = new Model.Object.OnIEnumeratorEnd();
            ienu = IEShowCatePRX110(lstCateExchange, b);
            // The coroutine gets the same OnIEnumeratorEnd it must call OnEnd on when done.
            var a = new Model.Object.IEnumeratorS(ienu, b);
            RunViewScript(a, false);
        }
        /// <summary>
        /// Hiển thị cate
        /// </summary>
        IEnumerator IEShowCatePRX110(ExchangeCate[] ExchangeCate, Model.Object.OnIEnumeratorEnd end)
        {
            if (isdestroyed == false)
            {
                isClickCate = false;
                //chờ reset xong
                lock (ThreadLock)
                {
                    // Waits in 0.01s steps while a clear is running. If the scroll view is left
                    // with no children, building is abandoned and end.OnEnd is not reached.
                    while (resetting == true)
                    {
                        yield return new WaitForSeconds(0.01f);
                        if (ScrollViewCate.transform.childCount < 1)
                        {
                            yield break;
                        }
                    }
                }
                int i = ExchangeCate.Length;
                if (i > 0)
                {
                    Obj_Prf_Cate = prf_CateExChange;
                    if (i < 3)
                    {
                        ScrollViewCate.GetComponent<UIScrollView>().enabled = false;
                    }
                    for (int j = 0; j < i; j++)
                    {
                        GameObject Cate = (GameObject)Instantiate(Obj_Prf_Cate, Vector3.zero, Quaternion.identity);
                        Cate.transform.parent = ScrollViewCate.transform;
                        Cate.transform.localScale = Vector3.one;
                        // Each category is placed by index, then set to zero scale so that the
                        // 0.3s OutBack tween grows it in. A 0.02s wait between categories staggers
                        // them.
                        Cate.transform.localPosition = new Vector3(pos + j * width, 0, 0);
                        Cate.transform.localScale = Vector3.zero;

                        lstCate.Add(Cate.transform.FindChild("widget").gameObject);

                        Cate.transform.FindChild("widget").transform.FindChild("Label").GetComponent<UILabel>().text = ExchangeCate[j].CateName;
                        UIEventListener.Get(Cate.transform.FindChild("widget").gameObject).onClick += ClickCate;
                        Tween tween = (Tween)Cate.transform.DOScale(Vector3.one, 0.3f);
                        tween.SetEase(Ease.OutBack);
                        // TweenAlpha with duration 0 sets the background alpha at once. Alpha 1
                        // marks the first category as selected; 0.005 leaves the others nearly
                        // transparent.
                        if (j != 0)//chọn cate đầu tiên
                        {
                            TweenAlpha.Begin(Cate.transform.FindChild("widget").transform.FindChild("background").gameObject, 0f, 0.005f);
                        }
                        else
                        {
                            indexCate = 0;
                            TweenAlpha.Begin(Cate.transform.FindChild("widget").transform.FindChild("background").gameObject, 0f, 1f);
                            strCateName = ExchangeCate[0].CateName;
                        }

                        yield return new WaitForSeconds(0.02f);
                    }
                    //send PRX111
                    Dictionary<string, object> test = new Dictionary<string, object>();
                    // After all categories are built, items for indexCate 0 are requested. With an
                    // empty list no request is sent and clicks are simply re-enabled.
                    test.Add("index", indexCate);
                    Controller.OnHandleEvent("SendPRX111", test);
                    isClickCate = true;
                }
                else
                {
                    isClickCate = true;
                }
                yield return null;
                end.OnEnd(this);
            }
        }
        /// <summary>
        /// Click Cate
        /// </summary>
        /// <param name="sender"></param>
        public void ClickCate(GameObject sender)
        {
            Model.Helper.SettingHelper.Sound.PlaySound(Model.Helper.SettingHelper.Sound.SoundId.ButtonClick);
            // Clicks are ignored while a build is running. The sender is matched by reference
            // against lstCate, because lstCate holds the "widget" children that carry the click
            // listener.
            if (isClickCate == true)
            {
                Loading.gameObject.SetActive(true);
                // Old items are cleared before the request. The loading spinner stays on until
                // IEShowItemIncatePRX111 accepts a reply.
                DestroyItemInCate();
                isClickCate = false;
                for (int i = 0; i < lstCate.Count; i++)
                {
                    if (lstCate[i] == sender)
                    {
                        indexCate = i;
                        TweenAlpha.Begin(lstCate[i].transform.FindChild("background").gameObject, 0f, 1f);
                        strCateName = lstCate[i].transform.FindChild("Label").GetComponent<UILabel>().text;
                    }
                    else
                    {
                        TweenAlpha.Begin(lstCate[i].transform.FindChild("background").gameObject, 0f, 0.005f);
                    }
                }
                //send PRX111
                Dictionary<string, object> test = new Dictionary<string, object>();
                test.Add("index", indexCate);
                Controller.OnHandleEvent("SendPRX111", test);
                isClickCate = true;
            }
        }
        /// <summary>
        /// Destroy Cate
        /// </summary>
        void DestroyCate()
        {
            lock (ThreadLock)
            {
                resetting = true;
            }
            lstCate.Clear();
            ScrollViewCate.ResetPosition();
            // Destroy is deferred to the end of the frame, so childCount and the child indices
            // stay steady while this loop runs.
            for (int i = 0; i < ScrollViewCate.transform.childCount; i++)
            {
                DestroyObject(ScrollViewCate.transform.GetChild(i).gameObject);
            }
            lock (ThreadLock)
            {
                resetting = false;
            }
        }
        #endregion
        #region PRX111
        /// <summary>
        /// Nhận danh sách item để show
        /// </summary>
        void ReceivePRX111(Dictionary<string, object> param)
        {
            // ExItems must be an ExItem[] and strCateName a string. The name travels with the
            // reply so that it can be checked against the current selection.
            var lstItem = (ExItem[])param["ExItems"];
            var name = (string)param["strCateName"];
            Model.Object.OnIEnumeratorEnd b = new Model.Object.OnIEnumeratorEnd();
            ienu = IEShowItemIncatePRX111(lstItem, name, b);
            var a = new Model.Object.IEnumeratorS(ienu, b);
            RunViewScript(a, false);
        }
        List<GameObject> list_item_need_to_load_texture = new List<GameObject>();
        readonly object ThreadLock = new object();
        /// <summary>
        /// Hiển thị item
        /// </summary>
        /// <param name="ExItem"></param>
        IEnumerator IEShowItemIncatePRX111(ExItem[] ExItem, string name, Model.Object.OnIEnumeratorEnd end)
        {
            // A reply for a category other than the one now selected is ignored entirely,
            // including the call to OnEnd.
            if (isdestroyed == false && name.Equals(strCateName))
            {
                list_item_need_to_load_texture.Clear();
                Loading.gameObject.SetActive(false);
                // The atlas is set on the prefab's Texture sprite, so every item instantiated from
                // the prefab afterwards uses GlobalVariable.AtalsExchange.
                if (prf_ItemInCate.transform.FindChild("Texture") != null)
                {
                    if (GlobalVariable.AtalsExchange != null)
                    {
                        prf_ItemInCate.transform.FindChild("Texture").GetComponent<UISprite>().atlas = GlobalVariable.AtalsExchange;
                    }
                }
                isClickCate = false;
                //chờ reset xong
                lock (ThreadLock)
                {
                    while (resettingCate == true)
                    {
                        yield return new WaitForSeconds(0.01f);
                        if (ScrollViewItemInCate.transform.childCount < 1)
                        {
                            yield break;
                        }
                    }
                }
                int j = ExItem.Length;
                if (j > 0)
                {
                    lbl_NoResult.gameObject.SetActive(false);
                    Obj_Prf_Item = prf_ItemInCate;
                    for (int i = 0; i < j; i++)
                    {
                        GameObject obj_item = (GameObject)Instantiate(Obj_Prf_Item, Vector3.zero, Quaternion.identity);
                        list_item_need_to_load_texture.Add(obj_item);
                        obj_item.transform.parent = ScrollViewItemInCate.transform;
                        obj_item.transform.localScale = Vector3.one;
                        // Grid placement with the default layout: items 0 to 3 sit at x = -350,
                        // -120, 110 and 340 with y = 130. After the fourth item, column resets to
                        // 0 and y drops to -100, so item 5 lands at (-120, -100).
                        obj_item.transform.localPosition = new Vector3(x + column * space, y, 0);
                        column++;
                        if (((float)((decimal)Screen.width / ((decimal)Screen.height / 1m))) == 1.3333334f)
                        {
                            if (column == 4)
                            {
                                column = 0;
                                x = -310;
                                y = y - 230;
                            }
                        }
                        else
                        {
                            if (column == 4)
                            {
                                column = 0;
                                x = -350;
                                y = y - 230;
                            }
                        }
                        // The item id serves as the sprite name in the atlas, and the coin cost is
                        // formatted by MoneyHelper.
                        obj_item.transform.FindChild("Texture").GetComponent<UISprite>().spriteName = ExItem[i].Id;
                        obj_item.transform.FindChild("pcoin").GetComponent<UILabel>().text = MoneyHelper.FormatRelativelySilver(ExItem[i].PayCoin);
                        obj_item.transform.FindChild("name").GetComponent<UILabel>().text = ExItem[i].Name;
                        UIEventListener.Get(obj_item).onClick += ExChangeItemClick;
                        lstItemInCate.Add(obj_item);
                        obj_item.transform.localScale = Vector3.zero;
                        Tween tween = (Tween)obj_item.transform.DOScale(Vector3.one, 0.3f);
                        tween.SetEase(Ease.OutBack);
                        // When the first item finishes growing, the scroll view is pinned top-left
                        // and reset so that the grid starts in view.
                        if (i == 0)
                        {
                            Debug.LogError("SET RESET");
                            tween.OnComplete(delegate
                            {
                                ScrollViewItemInCate.contentPivot = UIWidget.Pivot.TopLeft;
                                ScrollViewItemInCate.ResetPosition();
                            });

                        }
                        yield return new WaitForSeconds(0.02f);
                        // Load image
                        if (i == j - 1)//last 
                        {
                            tween.OnComplete(delegate
                            {
                                if (j == 1)
                                {
                                    ScrollViewItemInCate.contentPivot = UIWidget.Pivot.TopLeft;
                                    ScrollViewItemInCate.ResetPosition();
                                }
                                for (int m = 0; m < list_item_need_to_load_texture.Count && m < ExItem.Length; m++)
                                {
                                    Transform child = list_item_need_to_load_texture[m].transform.FindChild("Texture");
                                    if (child != null)
                                    {
                                        StartLoadingImage(j, ExItem, 0);
                                    }
                                }
                            });
                            // Clicks are re-enabled once the last item is placed, before its tween
                            // and downloads finish.
                            isClickCate = true;
                        }
                    }
                }
                else
                {
                    isClickCate = true;
                    // An empty category shows the localized no-result text instead of a grid.
                    lbl_NoResult.gameObject.SetActive(true);
                    lbl_NoResult.text = LangHelper.GetText("top_noresulft");
                }
                yield return null;
                end.OnEnd(this);
            }
        }
        /// <summary>
        /// Load image item
        /// </summary>
        void StartLoadingImage(int maxLength, ExItem[] ExItem, int index)
        {
            // Each step loads one item's texture and, in the download callback, moves on to the
            // next index. The chain stops when the view is destroyed or closed, the index passes
            // either list, the item is destroyed, or the list slot no longer holds the same
            // object, as after a new category refills the list. For example, with 3 items, indices
            // 0, 1 and 2 load in turn, and after index 2 the check 2 < 3 - 1 fails.
            if (isdestroyed == false && show == true && index < list_item_need_to_load_texture.Count && index < ExItem.Length && list_item_need_to_load_texture[index] != null)
            {
                GameObject item = list_item_need_to_load_texture[index];
                if (item.transform.FindChild("Texture") != null)
                    {
                        ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(ExItem[index].Url, item.transform.FindChild("Texture").GetComponent<UITexture>(), null, false, delegate (WWW WWW)
                        {
                            if (index < maxLength - 1 && index < list_item_need_to_load_texture.Count && list_item_need_to_load_texture[index] == item)
                            {
                                StartLoadingImage(maxLength, ExItem, index + 1);
                            }
                        });
                    }
                
            }
        }
        /// <summary>
        /// Walks lstItemInCate, pairing item i with ExItem[i]. It starts one load every 0.5s and
        /// passes each item's Container child.
        /// </summary>
        IEnumerator LoadImageItem(ExItem[] ExItem)
        {
            for (int i = 0; i < lstItemInCate.Count; i++)
            {
                if (lstItemInCate[i].transform.FindChild("Texture").GetComponent<UITexture>() != null)
                {
                    ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(ExItem[i].Url, lstItemInCate[i].transform.FindChild("Texture").GetComponent<UITexture>(), lstItemInCate[i].transform.FindChild("Container").gameObject, true, null);
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
        public void ExChangeItemClick(GameObject sender)
        {
            // Matched by reference. If the sender is not in the list, indexItem keeps its previous
            // value.
            for (int i = 0; i < lstItemInCate.Count; i++)
            {
                if (lstItemInCate[i] == sender)
                {
                    indexItem = i;
                }
            }
            Dictionary<string, object> lstobj = new Dictionary<string, object>();
            lstobj.Add("index", indexItem);
            // indexItem stays set after this call, so the later SendCOU0 sends the same index.
            Controller.OnHandleEvent("CliclItem", lstobj);
        }
        #endregion
        #region COU0
        void ShowPopUpConfirmExChange(Dictionary<string, object> param)
        {
            // The name and price are wrapped in NGUI [rrggbb]...[-] colour tags and fill the two
            // slots of the localized confirm text. coin must be a boxed long for the cast.
            string mes = string.Format(LangHelper.GetText("exchange_confirm_popup"), "[e6cb7a]" + (string)param["name"] + "[-]", "[e6cb7a]" + MoneyHelper.FormatRelativelySilver((long)param["coin"]) + "[-] ?");
            PopupViewScript.GetInstance().ShowFullPopup(mes, ClickSendCOU0, null, "ok_default", "cancel_default", 1, string.Empty, -1);
        }
        public void ClickSendCOU0()
        {
            Dictionary<string, object> lstobj = new Dictionary<string, object>();
            lstobj.Add("index",indexItem);
            Controller.OnHandleEvent("SendCOU0",lstobj);
        }
        #endregion
        #region COU1
        void ShowCashExChange(Dictionary<string, object> param)
        {
            Model.Object.OnIEnumeratorEnd b = new Model.Object.OnIEnumeratorEnd();
            ienu = IEShowResulftExChange(param, b);
            var a = new Model.Object.IEnumeratorS(ienu, b);
            RunViewScript(a, false);
        }
        IEnumerator IEShowResulftExChange(Dictionary<string, object> param, Model.Object.OnIEnumeratorEnd end)
        {
            if (isdestroyed == false)
            {
                // The server message is shown whatever the outcome. Only ErrorCode 0 updates
                // silver from Cash and refreshes the footer with both balances. ErrorCode must be
                // a boxed short and Cash a boxed long for these casts.
                PopupViewScript.GetInstance().ShowAlertPopup((string)param["ErrorMsg"], null, "pupup_close", 1, string.Empty, -1);
                short code = (short)param["ErrorCode"];
                if (code == 0)
                {
                    Model.Helper.ClientHelper.UserInfo.CASH_SILVER = (long)param["Cash"];
                    FooterViewScript.Instance.UpdateMoneyUser(Model.Helper.ClientHelper.UserInfo.CASH_GOLD, Model.Helper.ClientHelper.UserInfo.CASH_SILVER);
                }
                yield return null;
                end.OnEnd(this);
            }
        }
        #endregion
        /// <summary>
        /// Destroy Item
        /// </summary>
        void DestroyItemInCate()
        {
            lock (ThreadLock)
            {
                resettingCate = true;
            }
            lstItemInCate.Clear();

            // Resets the grid cursor to the first cell of the current layout: x = -310 on 4:3
            // screens and -350 otherwise. The next category then starts at the top row.
            if (((float)((decimal)Screen.width / ((decimal)Screen.height / 1m))) == 1.3333334f)
            {
                column = 0;
                x = -310;
                y = 130;
            }
            else
            {
                column = 0;
                x = -350;
                y = 130;
            }
            ScrollViewItemInCate.ResetPosition();
            for (int i = 0; i < ScrollViewItemInCate.transform.childCount; i++)
            {
                DestroyObject(ScrollViewItemInCate.transform.GetChild(i).gameObject);
            }
            lock (ThreadLock)
            {
                resettingCate = false;
            }
        }

        void ChangeAtlas(Dictionary<string, object> param)
        {
        }

        /// <summary>
        /// Passes the request straight to the controller, with no parameters.
        /// </summary>
        public void ClearCacheExChange()
        {
            Controller.OnHandleEvent("ClearCacheExChange", null);
        }
        #endregion
    }
}
