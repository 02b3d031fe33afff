/*
 * Drives the treasure button and its slide-out panel of five in-game event items. Opening the
 * panel resets the items, shows a loading icon, asks the controller for a normal GME20 event list
 * and slides the background in. Closing slides the background out and shrinks the list. Event data
 * comes back through GME20Updater. A normal update fills all five items, while a silent update
 * refreshes only the countdown item. Both kinds of update set the treasure's shake loop and the
 * badge that counts reachable events. Clicking the countdown item claims it through GME21, and
 * GME21UpdaterIE then stores the new cash, runs the money show in EventViewScript and closes the
 * panel. The shared flags isOpening, isTweening and isShaking keep clicks, tweens and the shake
 * loop from overlapping.
 */
using DG.Tweening;
using GameProtocol.GME;
using Model;
using Model.Helper;
using Model.Listener;
using Model.Object;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using View;

public class InGameEventScript : ViewScript
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance. EventViewScript uses it to hide and
    /// show the treasure during a money show.
    /// </summary>
    public static InGameEventScript Instance;

    /// <summary>
    /// Receives the player's new cash total after a successful GME21 claim.
    /// </summary>
    public delegate void CallbackEvent(long money);

    #region objects

    [Header("Button Treasure")]
    IEnumerator ienu;
    Model.Object.IEnumeratorS ienus1;

    public UISprite BtnTreasure;
    public UISprite ImgStar;
    public GameObject ImgNoti;
    public UILabel LblNoti;
    /// <summary>
    /// While true, ShakeTreasure keeps rescheduling itself. Setting it to false ends the loop at
    /// the next completion.
    /// </summary>
    private bool isShaking = false;

    [Header("BG")]
    public UIWidget WidgetBG;
    public UISprite BackGround;
    public GameObject ImgLoading;

    [Header("Others")]
    public GameObject BtnClose;
    public PopupViewScript popup;

    [Header("Event Lists")]
    public UIWidget EventList;
    public EventItem ECountDown;
    public EventItem ELuckyCircle;
    public EventItem ELuckyGift;
    public EventItem ELevelUp;
    public EventItem ECoinPurchase;

    /// <summary>
    /// True while the panel is open. TreasurePressed toggles it, and Close and GME21UpdaterIE clear
    /// it.
    /// </summary>
    private bool isOpening = false;
    /// <summary>
    /// Set when a background slide starts and cleared only in that slide's OnComplete. While it is
    /// set, TreasurePressed and Close do nothing, so slides never overlap.
    /// </summary>
    private bool isTweening = false;
    /// <summary>
    /// Duration in seconds shared by the background slide and by the list's vertical scale tweens.
    /// </summary>
    private readonly float TIME_TWEEN = 0.3f;

    /// <summary>
    /// Captured from WidgetBG by ResetPosition or SetTreasurePosition. The slide targets in TweenIn
    /// and TweenOut depend on it, so it must be read before the panel is first opened.
    /// </summary>
    private int bgW;
    private int bgH;

    private float treasureStartX;
    /// <summary>
    /// Assigned by SetCallback. Any value set is called with the new cash after a claim.
    /// </summary>
    private CallbackEvent callback;
    #endregion

    #region HANDLE EVENT
    /// <summary>
    /// The updaters registered here have the same names as the update strings that
    /// InGameEventController passes to View.OnUpdateUI.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        RegisterUpdater(new UIUpdateEvent(GME20Updater));
        RegisterUpdater(new UIUpdateEvent(GME21Updater));
        RegisterUpdater(new UIUpdateEvent(ShowNotify));
        UIEventListener.Get(BtnTreasure.gameObject).onClick += TreasurePressed;
        // Both the close button and a tap on the background widget go to Close. Close ignores the
        // tap unless the panel is open and idle.
        UIEventListener.Get(BtnClose).onClick += Close;
        UIEventListener.Get(WidgetBG.gameObject).onClick += Close;

        ECountDown.OnClick += OnClickCountDown;
        ELuckyCircle.OnClick += OnClickLuckyCircle;
        ELuckyGift.OnClick += OnClickLuckyGift;
        ELevelUp.OnClick += OnClickLevelUp;
        ECoinPurchase.OnClick += OnClickCoinPurchase;
        // When the countdown item's CallBack fires, the event data is reloaded through
        // CallbackCountDown.
        ECountDown.CallBack += CallbackCountDown;
    }
    #endregion

    [Header("SET POSITION TREASURE")]
    private float upPos = -760;
    private float downPos = -830;
    private Vector3 TreasurePos169 = new Vector3(518, -760, 0);
    private int Size169 = 100;
    private Vector3 TreasurePos43 = new Vector3(-310, -365, 0);
    private int Size43 = 70;
    /// <summary>
    /// Games listed here put the treasure panel on the left. For them the background is flipped and
    /// slides in from the left edge, labels are left-aligned and the close button and loading icon
    /// move left. All other games use the right side.
    /// </summary>
    private List<string> ListGameIdTreasureLeft = new List<string>() { GameConfig.GameId.GID_POKER, GameConfig.GameId.GID_GGE, GameConfig.GameId.GID_GGE2, GameConfig.GameId.GID_LIE, GameConfig.GameId.GID_LIE_MAU };

    void Start()
    {
        // The controller is created in Start, after Awake has registered the updaters it will call
        // back into.
        Controller = new InGameEventController();
        Controller.StartController(this);

        ShowTreasure();
    }

    /// <summary>
    /// TweenAlpha.Begin(target, 2, 1) with a delay of 2 makes the button invisible at first. It
    /// then fades it to full opacity over 2 seconds, starting 2 seconds later.
    /// </summary>
    public void ShowTreasure()
    {
        BtnTreasure.alpha = 0;
        TweenAlpha.Begin(BtnTreasure.gameObject, 2, 1).delay = 2;

        if (ListGameIdTreasureLeft.Contains((string)DataDispatchHelper.GetData("GameId")))
        {
            SetTreasurePosition();
        }
        else
        {
            // For right-side games the off-screen position is computed one frame later, in the
            // coroutine.
            StartCoroutine(ResetPosition());
        }
    }

    /// <summary>
    /// Waits one frame and skips the rest if the view was destroyed in the meantime.
    /// </summary>
    private IEnumerator ResetPosition()
    {
        yield return null;

        if (!isdestroyed)
        {
            bgW = WidgetBG.width;
            bgH = WidgetBG.height;

            Vector3 temp = BackGround.transform.localPosition;
            // Parks the background just past the right edge. For example, bgW 1280 and a 600-wide
            // background give x = 640 + 300 = 940. Both halves use integer division, so odd widths
            // round toward zero.
            temp.x = bgW / 2 + BackGround.width / 2;
            BackGround.transform.localPosition = temp;

            // The list starts hidden. TreasurePressed makes it visible again when the panel opens.
            EventList.alpha = 0;
            treasureStartX = BtnTreasure.transform.localPosition.x;
        }
    }

    /// <summary>
    /// Ignored while a slide is running. The open branch prepares the panel and requests data, and
    /// the close branch slides it out. Both branches end by flipping isOpening.
    /// </summary>
    private void TreasurePressed(GameObject sender)
    {
        if (!isTweening)
        {
            if (isOpening)
            {
                BtnTreasure.spriteName = "treasure_close";
                ImgStar.gameObject.SetActive(false);
                TweenOut();
            }
            else
            {
                WidgetBG.alpha = 1;
                BackGround.alpha = 1;
                // Collapses the list vertically. SetGME20Data scales it back to 1 once the normal
                // event data arrives, so the list only grows after loading.
                EventList.transform.localScale = new Vector3(1, 0, 1);
                EventList.alpha = 1;
                BtnTreasure.spriteName = "treasure";
                ImgStar.gameObject.SetActive(true);
                ImgLoading.SetActive(true);

                ECountDown.ResetView();
                ELuckyCircle.ResetView();
                ELuckyGift.ResetView();
                ELevelUp.ResetView();
                ECoinPurchase.ResetView();

                Dictionary<string, object> evbParam = new Dictionary<string, object>();
                evbParam["silent"] = false;
                // Asks for a normal update. GME20Updater drops a normal result if the panel is
                // already closed when it runs.
                Controller.OnHandleEvent("GME20", evbParam);
                TweenIn();
            }

            isOpening = !isOpening;
        }
    }

    private void TweenOut()
    {
        isTweening = true;
        if (ListGameIdTreasureLeft.Contains((string)DataDispatchHelper.GetData("GameId")))
        {
            // Left-side games slide the background off the left edge. For example, bgW 1280 and
            // width 600 give a target of -640 - 300 = -940. The widget and background are hidden
            // only when that slide completes.
            BackGround.transform.DOLocalMoveX(-bgW / 2 - BackGround.width / 2, TIME_TWEEN).OnComplete(delegate
            {
                isTweening = false;

                WidgetBG.alpha = 0;
                BackGround.alpha = 0;
            });
        }
        else
        {
            BackGround.transform.DOLocalMoveX(bgW / 2 + BackGround.width / 2, TIME_TWEEN).OnComplete(delegate
            {
                isTweening = false;

                WidgetBG.alpha = 0;
                BackGround.alpha = 0;
            });
        }

        // The list shrinks in parallel with the slide. Its completion only hides the list and does
        // not touch isTweening.
        EventList.transform.DOScaleY(0, TIME_TWEEN).OnComplete(delegate
        {
            EventList.alpha = 0;
        });
    }

    /// <summary>
    /// Moves the background so its edge lines up with the panel's edge. With bgW 1280 and width
    /// 600, left games end at -640 + 300 = -340 and right games at 640 - 300 = 340.
    /// </summary>
    private void TweenIn()
    {
        isTweening = true;
        if (ListGameIdTreasureLeft.Contains((string)DataDispatchHelper.GetData("GameId")))
        {
            BackGround.transform.DOLocalMoveX(-bgW / 2 + BackGround.width / 2, TIME_TWEEN).OnComplete(delegate
            {
                isTweening = false;
            });
        }
        else
        {
            BackGround.transform.DOLocalMoveX(bgW / 2 - BackGround.width / 2, TIME_TWEEN).OnComplete(delegate
            {
                isTweening = false;
            });
        }

    }

    /// <summary>
    /// Runs only when the panel is open and not sliding. It sets isOpening to false directly
    /// instead of toggling it, so a repeated call cannot reopen the panel.
    /// </summary>
    private void Close(GameObject sender)
    {
        if (!isTweening && isOpening)
        {
            BtnTreasure.spriteName = "treasure_close";
            ImgStar.gameObject.SetActive(false);
            TweenOut();
            isOpening = false;
        }
    }

    /// <summary>
    /// Silent refresh: it updates only the countdown item, the shake loop and the badge, and never
    /// shows the loading icon.
    /// </summary>
    public void UpdateDataFromServer()
    {
        Dictionary<string, object> evbParam = new Dictionary<string, object>();
        evbParam["silent"] = true;
        Controller.OnHandleEvent("GME20", evbParam);
    }

    public void StartPlay()
    {
        ECountDown.ActiveProcess(true);
    }

    public void StopPlay()
    {
        ECountDown.ActiveProcess(false);
    }

    #region EventItem CallBack
    /// <summary>
    /// Reloads after the countdown item's callback. When the panel is open it asks for a normal
    /// update so every item is redrawn; otherwise it asks for a silent one.
    /// </summary>
    private void CallbackCountDown()
    {
        if (isOpening)
        {
            Dictionary<string, object> evbParam = new Dictionary<string, object>();
            evbParam["silent"] = false;
            Controller.OnHandleEvent("GME20", evbParam);
        }
        else
        {
            UpdateDataFromServer();
        }
    }

    /// <summary>
    /// Claims the countdown event "EIG01". The item stays in its requesting state until
    /// GME21UpdaterIE calls ActiveRequesting(false, false).
    /// </summary>
    private void OnClickCountDown()
    {
        Dictionary<string, object> evbParam = new Dictionary<string, object>();
        evbParam["eid"] = "EIG01";
        ECountDown.ActiveRequesting(true, false);

        Controller.OnHandleEvent("GME21", evbParam);
    }

    private void OnClickLuckyCircle()
    {

    }

    private void OnClickLuckyGift()
    {

    }

    private void OnClickLevelUp()
    {

    }

    private void OnClickCoinPurchase()
    {

    }
    #endregion

    #region VIEW UPDATER
    /// <summary>
    /// A silent result is always applied. A normal result is applied only while the panel is open.
    /// Both are applied by running SetGME20Data through RunViewScript, paired with a fresh
    /// OnIEnumeratorEnd.
    /// </summary>
    private void GME20Updater(Dictionary<string, object> param)
    {
        GameProtocol.GME.GME20_Response response = (GameProtocol.GME.GME20_Response)param["gme20_response"];
        bool silent = (bool)param["silent"];
        if (silent)
        {
            #region silent_update
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = SetGME20Data(response, silent, end);

            IEnumeratorS sruniene = new IEnumeratorS(ienu, end);

            RunViewScript(sruniene, false);
            #endregion
        }
        else if (isOpening)
        {
            #region normal_update
            OnIEnumeratorEnd end = new OnIEnumeratorEnd();
            ienu = SetGME20Data(response, silent, end);

            IEnumeratorS sruniene = new IEnumeratorS(ienu, end);

            RunViewScript(sruniene, false);
            #endregion
        }
    }

    private void GME21Updater(Dictionary<string, object> param)
    {
        // Keeps its own reference to the enumerator it wraps. The shared ienu field can be
        // overwritten by a later update before this one runs.
        OnIEnumeratorEnd end = new OnIEnumeratorEnd();
        IEnumerator localIenu = GME21UpdaterIE(param, end);
        ienu = localIenu;

        IEnumeratorS sruniene = new IEnumeratorS(localIenu, end);

        RunViewScript(sruniene, false);
    }

    /// <summary>
    /// Applies a GME20 response to the view, does nothing further if the view is destroyed, then
    /// yields one frame and always calls end.OnEnd. Only a normal update hides the loading icon and
    /// expands the list.
    /// </summary>
    private IEnumerator SetGME20Data(GameProtocol.GME.GME20_Response response, bool silent, OnIEnumeratorEnd end)
    {
        if (!isdestroyed)
        {
            EventInGame[] events = response.Events;
            #region normal_get_data
            if (!silent)
            {
                ImgLoading.SetActive(false);

                bool shakeable = false;
                int reach = 0;

                for (int i = 0; i < events.Length; i++)
                {
                    // Each entry goes to its item by EventId, from "EIG01" to "EIG05". Ids outside
                    // these five are skipped, but their Reach flag still counts.
                    switch (events[i].EventId)
                    {
                        case "EIG01":
                            ECountDown.Available = events[i].Available;
                            ECountDown.Reach = events[i].Reach;
                            ECountDown.Name = events[i].Name;
                            ECountDown.UpdateData(events[i].Extra);
                            break;
                        case "EIG02":
                            ELuckyCircle.Available = events[i].Available;
                            ELuckyCircle.Reach = events[i].Reach;
                            ELuckyCircle.Name = events[i].Name;
                            ELuckyCircle.UpdateData(events[i].Extra);
                            break;
                        case "EIG03":
                            ELuckyGift.Available = events[i].Available;
                            ELuckyGift.Reach = events[i].Reach;
                            ELuckyGift.Name = events[i].Name;
                            ELuckyGift.UpdateData(events[i].Extra);
                            break;
                        case "EIG04":
                            ELevelUp.Available = events[i].Available;
                            ELevelUp.Reach = events[i].Reach;
                            ELevelUp.Name = events[i].Name;
                            ELevelUp.UpdateData(events[i].Extra);
                            break;
                        case "EIG05":
                            ECoinPurchase.Available = events[i].Available;
                            ECoinPurchase.Reach = events[i].Reach;
                            ECoinPurchase.Name = events[i].Name;
                            ECoinPurchase.UpdateData(events[i].Extra);
                            break;
                    }
                    // Restarts the list's expand tween on every entry. If the response has no
                    // events, the list stays collapsed at a scale of 0.
                    EventList.transform.DOScaleY(1, TIME_TWEEN);

                    if (events[i].Reach)
                    {
                        shakeable = true;
                        reach++;
                    }
                }

                // Example: five events with two reachable give a badge reading "2". The shake loop
                // starts only if it is not already running, so no second loop is chained on.
                if (shakeable)
                {
                    if (!isShaking)
                    {
                        isShaking = shakeable;
                        ShakeTreasure();
                    }

                    ImgNoti.SetActive(true);
                    LblNoti.text = reach.ToString();
                }
                else
                {
                    // With nothing reachable, isShaking becomes false. This call then returns at
                    // once, and the running loop stops at its next completion.
                    isShaking = shakeable;
                    ShakeTreasure();
                    ImgNoti.SetActive(false);
                }
            }
            #endregion
            #region slient_get_data
            else
            {
                bool shakeable = false;
                int reach = 0;

                // The silent path counts reachable events across all entries but only refreshes
                // the "EIG01" item.
                for (int i = 0; i < events.Length; i++)
                {
                    if (events[i].Reach)
                    {
                        shakeable = true;
                        reach++;
                    }

                    switch (events[i].EventId)
                    {
                        case "EIG01":
                            ECountDown.Available = events[i].Available;
                            ECountDown.Reach = events[i].Reach;
                            ECountDown.Name = events[i].Name;
                            ECountDown.UpdateData(events[i].Extra);
                            break;
                        default:
                            break;
                    }
                }

                if (shakeable)
                {
                    if (!isShaking)
                    {
                        isShaking = shakeable;
                        ShakeTreasure();
                    }

                    ImgNoti.SetActive(true);
                    LblNoti.text = reach.ToString();
                }
                else
                {
                    isShaking = shakeable;
                    ShakeTreasure();
                    ImgNoti.SetActive(false);
                }
            }
            #endregion
        }

        yield return null;

        end.OnEnd(this);
    }

    /// <summary>
    /// Shows the result of a claim. The casts require exactly long bonus, int duration, long cash
    /// and string msg; any other boxed type throws InvalidCastException.
    /// </summary>
    private IEnumerator GME21UpdaterIE(Dictionary<string, object> param, OnIEnumeratorEnd end)
    {
        if (!isdestroyed)
        {
            long bonus = (long)param["bonus"];
            int duration = (int)param["duration"];
            long cash = (long)param["cash"];
            string msg = (string)param["msg"];

            ECountDown.ActiveRequesting(false, false);
            ECountDown.ResetView();

            // Stores the new cash total and passes it to any registered callback. Then it starts
            // the reward show, which requires EventViewScript.Instance to be set.
            ClientHelper.UserInfo.CASH_SILVER = cash;
            if (callback != null)
            {
                callback(cash);
            }
            EventViewScript.Instance.ShowMoney(bonus, duration, msg);

            // Closes the panel after a claim, using the same steps as Close but without its
            // isTweening check.
            if (isOpening)
            {
                BtnTreasure.spriteName = "treasure_close";
                ImgStar.gameObject.SetActive(false);
                TweenOut();
                isOpening = false;
            }
        }

        yield return null;

        end.OnEnd(this);
    }

    /// <summary>
    /// Each round waits 1 second, then shakes the z rotation by up to 30 degrees for 2 seconds. On
    /// completion it calls itself again, so the loop continues about every 3 seconds while
    /// isShaking stays true.
    /// </summary>
    private void ShakeTreasure()
    {
        if (isShaking)
        {
            BtnTreasure.transform.DOShakeRotation(2, new Vector3(0, 0, 30), 30, 30).SetDelay(1).OnComplete(() => ShakeTreasure());
        }
    }

    private void ShowNotify(Dictionary<string, object> param)
    {
        // The caller must supply the message as a string under "msg".
        string msg = (string)param["msg"];

        OnIEnumeratorEnd end = new OnIEnumeratorEnd();
        ienu = ShowNotifyIE(msg, end);

        IEnumeratorS sruniene = new IEnumeratorS(ienu, end);

        RunViewScript(sruniene, false);
    }

    private IEnumerator ShowNotifyIE(string msg, OnIEnumeratorEnd end)
    {
        if (!isdestroyed)
        {
            // Passes the message and the value 2 to the shared popup's ShowNotification.
            PopupViewScript.GetInstance().ShowNotification(msg, 2);
        }

        yield return null;
    }

    #endregion

    /// <summary>
    /// Replaces any earlier callback, so only one receiver is kept.
    /// </summary>
    public void SetCallback(CallbackEvent callback)
    {
        this.callback = callback;
    }

    /// <summary>
    /// Moves the panel to the left side, and only for games in ListGameIdTreasureLeft. Unlike
    /// ResetPosition, it reads WidgetBG's size at once, without waiting a frame.
    /// </summary>
    public void SetTreasurePosition()
    {
        if (ListGameIdTreasureLeft.Contains((string)DataDispatchHelper.GetData("GameId")))
        {
            // Hides the first child of EventList. In every child it left-aligns the UILabels found
            // among its direct children; deeper labels are not changed.
            for (int i = 0; i < EventList.transform.childCount; i++)
            {
                if (i == 0)
                {
                    EventList.transform.GetChild(i).gameObject.SetActive(false);
                }
                GameObject event_child = EventList.transform.GetChild(i).gameObject;
                for (int a = 0; a < event_child.transform.childCount; a++)
                {
                    if (event_child.transform.GetChild(a).GetComponent<UILabel>() != null)
                    {
                        event_child.transform.GetChild(a).GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
                    }
                }
            }
            BtnClose.transform.localPosition = new Vector3(-240f, BtnClose.transform.localPosition.y, BtnClose.transform.localPosition.z);
            ImgLoading.transform.localPosition = new Vector3(-115, ImgLoading.transform.localPosition.y, ImgLoading.transform.localPosition.z);

            BackGround.flip = UIBasicSprite.Flip.Horizontally;
            bgW = WidgetBG.width;
            bgH = WidgetBG.height;

            Vector3 temp = BackGround.transform.localPosition;
            // Parks the flipped background past the left edge. For example, bgW 1280 and width 600
            // give x = -640 - 300 = -940.
            temp.x = (-bgW / 2) - BackGround.width / 2;
            BackGround.transform.localPosition = temp;

            EventList.alpha = 0;
        }
    }

    /// <summary>
    /// Sets the button's alpha directly to fully shown or hidden. The panel and isOpening are left
    /// alone.
    /// </summary>
    public void TreasureVisible(bool option)
    {
        BtnTreasure.alpha = option ? 1 : 0;
    }

    /// <summary>
    /// Acts like a click on the close button, so it has no effect unless the panel is open and not
    /// sliding.
    /// </summary>
    public void CloseTreasure()
    {
        Close(BtnClose);
    }
}
