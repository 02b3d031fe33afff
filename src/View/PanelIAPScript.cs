/*
 * Runs the in-game payment panel, with tabs for store billing, card top-up, web and history, plus
 * a gold-to-silver exchange form. User actions play a click sound and send named events with
 * parameter dictionaries to PanelIAPController. The controller answers through the updater methods
 * registered in Awake. Most updaters wrap a one-frame coroutine in IEnumeratorS and run it through
 * RunViewScript, and the coroutine reports completion with OnIEnumeratorEnd. Spawned rows (billing
 * packages, history, provider tabs, cards per provider) are built lazily, cached in fields and
 * destroyed when the panel closes. Android store purchases go through BillingAndroid, and results
 * come back on BillingEventImpl, which finds the panel again through the static gameObjectName set
 * in Open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using DG.Tweening;
using Game.Model.Invoker.Function;
using GameProtocol.PAY;
using Model.Helper;
using Model.Object;
using UnityEngine;

namespace View
{
    public class PanelIAPScript : ViewScript
    {
        private const float MOVE_DURATION = 0.25f;
        /// <summary>
        /// Duration in seconds of the alpha tweens in HideAlpha, ShowAlpha, OpenNapTheContainer and
        /// CloseNapTheContainer.
        /// </summary>
        private const float ALPHA_DURATION = 0.25f;
        /// <summary>
        /// Half-cycle of the label pulse in ExchangeSuccessCallback; two yoyo loops grow and then
        /// shrink, so one pulse lasts 0.5 seconds in total.
        /// </summary>
        private const float SCALE_DURATION = 0.25f;
        /// <summary>
        /// Read from DNSHelper on every access and placed in front of a provider name to build the
        /// second argument to ProviderTabItemScript.SetData.
        /// </summary>
        private static string PROVIDER_PREFIX { get { return DNSHelper.CardPhotoPrefix; } }
        /// <summary>
        /// Hold the coroutine most recently built by an updater; each updater overwrites both
        /// fields before calling RunViewScript, so they only reflect the latest call.
        /// </summary>
        private IEnumerator ienu;
        private IEnumeratorS ienus;

        [Header("Buttons")]
        public GameObject BtnClose;
        public UISprite TitleTabBG;
        public UIGrid TitleTabGrid;
        public UIButton BtnRatio;

        [Header("Tabs")]
        public GameObject TabPrf;
        public UIGrid TabGrid;
        /// <summary>
        /// Tab buttons spawned from TabPrf by UpdateCateTabsIE; each stays null until its payment
        /// category arrives, and BtnBilling serves both the WAP and the IOS_VERIFY category.
        /// </summary>
        private IAPTabItemScript BtnBilling;
        private IAPTabItemScript BtnNapThe;
        private IAPTabItemScript BtnWeb;
        private IAPTabItemScript BtnHistory;

        [Header("Contents")]
        public GameObject ContainerBilling;
        public GameObject ContainerNapThe;
        public GameObject ContainerWeb;
        public GameObject ContainerHistory;

        [Header("Billing Tabs")]
        public UISprite TabGold;
        public UISprite TabSilver;
        public UISprite TabExchange;

        [Header("Billing Contents")]
        public GameObject ContentGoldBilling;
        public GameObject ContentSilverBilling;
        public GameObject ContentExchangeBilling;
        public GameObject BillingItemPrf;
        public UIScrollView BillingGoldScrollView;
        public UIScrollView BillingSilverScrollView;
        public UILabel LblNoGoldData;
        public UILabel LblNoSilverData;
        public UILabel LblGold;
        public UILabel LblSilver;
        /// <summary>
        /// Package rows for each currency; UpdateBillingDataIE builds them only while the gold list
        /// is null, and the close teardown destroys them and sets both lists back to null.
        /// </summary>
        private List<BillingItemScript> ListBillingGold;
        private List<BillingItemScript> ListBillingSilver;
        public UIInput InputGold;
        public UIInput InputSilver;
        public UIButton BtnExchange;

        [Header("Card Contents")]
        public UIScrollView CardProviderScrollView;
        public UIScrollView CardListScrollView;
        public GameObject ProviderTabPrf;
        public GameObject CardItemPrf;
        private List<ProviderTabItemScript> ListProviders;
        /// <summary>
        /// Maps provider id to its tab, filled together with ListProviders; the provider activate
        /// and deactivate coroutines index it directly, so an id they receive must already have
        /// been added here.
        /// </summary>
        private Dictionary<string, ProviderTabItemScript> providerDict = new Dictionary<string, ProviderTabItemScript>();
        /// <summary>
        /// Card rows cached per provider id on the first visit, so switching back to a provider
        /// only reactivates its rows instead of spawning them again.
        /// </summary>
        private Dictionary<string, List<IapCardScript>> providerCardDict = new Dictionary<string, List<IapCardScript>>();
        public UIButton BtnCloseCardCharging;
        public UIButton BtnAgreeToNapThe;
        public UIButton BtnCancelNapThe;
        public UIInput InputCardCode;
        public UIInput InputCardSeri;
        public UIWidget MoveContentNapThe;
        /// <summary>
        /// Matches strings made only of digits and spaces; it also matches an empty string, but
        /// PurchaseByNapThe rejects an empty code before it reaches this test.
        /// </summary>
        private Regex regexCode = new Regex("^[ 0-9]*$");
        /// <summary>
        /// cashType and cashInMethod are copied from the tapped card in OpenNapTheContainer and
        /// sent with the card request by PurchaseByNapThe.
        /// </summary>
        private int cashType = 0;
        /// <summary>
        /// 1 for a gold package and 0 for a silver one; OnBillingClick sets it, and
        /// BillingEventImpl.OnPurchaseResult reads it when the store reply arrives.
        /// </summary>
        private int billingCashType = 0;
        private string cashInMethod = "";
        /// <summary>
        /// Static so that BillingEventImpl, which holds no live reference to the panel, can find it
        /// with GameObject.Find; Open assigns it each time the panel opens.
        /// </summary>
        public static string gameObjectName;

        [Header("History")]
        public UIScrollView HistoryScrollView;
        public GameObject HistoryNodata;
        public GameObject HistoryItemPrf;
        /// <summary>
        /// History rows; deactivating the history tab destroys them, so each visit rebuilds the
        /// list from fresh records.
        /// </summary>
        public List<HistoryItemScript> ListHistory = new List<HistoryItemScript>();
        public Transform TitleTime;
        public Transform TitleType;
        public Transform TitlePrice;
        public Transform TitleCash;
        public Transform TitleBG;

        [Header("Other")]
        public GameObject MoveContent;
        public UITexture BackGround;
        public GameObject BlockInput;
        public GameObject Loading;
        public UIScrollView ScrollViewTab;
        public UIGrid GridTab;
        public PanelRatioScript ratioScript;
        private int bgH;
        /// <summary>
        /// Silver per one gold, set by UpdateConversionRateIE; each silver figure in the exchange
        /// form is gold times this value, so with a rate of 1000, 3 gold shows 3000 silver.
        /// </summary>
        private int conversionRate;

        /// <summary>
        /// UIWidget on MoveContent whose alpha is the whole panel's visibility: Start and the close
        /// teardown set it to 0, Open sets it to 1, and the alpha helpers tween it.
        /// </summary>
        private UIWidget thisWidget;

        [Header("Het tien hay chua")]
        [HideInInspector]
        public bool is_out_of_money = false;
        [HideInInspector]
        public TweenCallback CloseCallBack;

        /// <summary>
        /// Caches the content widget and registers every updater the controller can call. It then
        /// wires the ratio panel's close event and creates and starts the controller. Registration
        /// comes first, so the updaters are in place before StartController hands this view to the
        /// controller.
        /// </summary>
        private void Awake()
        {
            thisWidget = MoveContent.GetComponent<UIWidget>();

            RegisterUpdater(GetDataFailAndClose);
            RegisterUpdater(GetDataFail);
            RegisterUpdater(ExchangeFail);
            RegisterUpdater(ShowUI);
            RegisterUpdater(UpdateCateTabs);
            RegisterUpdater(ActiveTab);
            RegisterUpdater(DeactiveTab);
            RegisterUpdater(ActiveBillingTab);
            RegisterUpdater(DeactiveBillingTab);
            RegisterUpdater(ShowLoadingProcess);
            RegisterUpdater(UpdateHistoryData);
            RegisterUpdater(UpdateConversionRate);
            RegisterUpdater(UpdateBillingData);
            RegisterUpdater(ShowSuccess);
            RegisterUpdater(ExchangeSuccess);
            RegisterUpdater(UpdateProvidersTab);
            RegisterUpdater(ActiveProviderTab);
            RegisterUpdater(DeactiveProviderTab);
            RegisterUpdater(UpdateCardChargingContent);
            RegisterUpdater(UpdateUserCashAfterBuyCash);

            // Pairs with HideAlpha in OpenRatio: the main content fades out while the ratio panel
            // is open and fades back in when that panel raises its close event.
            ratioScript.OnCloseEvent += ShowAlpha;

            // A new controller is created here, and this view is passed to it, so the controller's
            // lifetime follows this component.
            Controller = new PanelIAPController();
            Controller.StartController(this);
        }

        /// <summary>
        /// Hides the content widget so nothing shows before Open. It attaches the fixed button and
        /// input handlers once, because SetUserActionControlActive runs nowhere else in this class.
        /// </summary>
        private void Start()
        {
            bgH = BackGround.height;
            thisWidget.alpha = 0;

            SetUserActionControlActive();
        }

        /// <summary>
        /// Opens the panel. It records the object name for the billing proxy, blocks input behind
        /// the panel, makes it visible with the loading overlay on, and starts the Android billing
        /// helper. It then tells the controller to open and, once the slide-in effect finishes, to
        /// start loading data.
        /// </summary>
        public void Open()
        {
            gameObjectName = this.name;
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            BlockInput.SetActive(true);
            this.gameObject.SetActive(true);

            thisWidget.alpha = 1;

            Loading.SetActive(true);

            // The history button survives a close, so on reopen its label is read again from
            // LangHelper; on first open it is still null and UpdateCateTabsIE sets the label when
            // it creates the button.
            if (BtnHistory != null)
            {
                BtnHistory.SetLbl(LangHelper.GetText("lobby_iap_history"));
            }

            // Any exception from BillingAndroid.OnCreate is discarded, so the rest of Open still
            // runs when billing cannot start.
            try
            {
                BillingAndroid.OnCreate(new BillingEventImpl());
            }
            catch (Exception)
            {
            }

            // The controller gets "Open" at once but "StartLoadingData" only from the callback
            // given to DialogHelper.FeatureEffect, which moves MoveContent to the origin over 0.3
            // seconds.
            Controller.OnHandleEvent("Open", null);
            DialogHelper.FeatureEffect(MoveContent, Vector3.zero, () =>
            {
                Controller.OnHandleEvent("StartLoadingData", null);
            }, 0.3f);
        }

        /// <summary>
        /// Close-button handler: plays the click sound, then runs the shared private Close.
        /// </summary>
        public void Close(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
            Close();
        }

        /// <summary>
        /// Closes the panel. It may fire the out-of-money callback, tells the controller to close
        /// and reset, and hides the billing sub-contents. It resets the ratio panel and stops
        /// billing. Then it slides the content down and, in the effect's callback, destroys spawned
        /// rows and resets tabs.
        /// </summary>
        private void Close()
        {
            if (is_out_of_money && CloseCallBack != null)
            {
                CloseCallBack();
            }
            // "Close" is sent before "ResetData", and both go out before any widget is torn down.
            Controller.OnHandleEvent("Close", null);
            Controller.OnHandleEvent("ResetData", null);
            ContentGoldBilling.SetActive(false);
            ContentSilverBilling.SetActive(false);
            ContentExchangeBilling.SetActive(false);
            ratioScript.Reset();

            // Exceptions from BillingAndroid.DestroyBilling are discarded so the slide-out and
            // teardown below still happen.
            try
            {
                BillingAndroid.DestroyBilling();
            }
            catch
            {
            }
            // The content slides to y = -640 over 0.3 seconds, and the teardown runs in the
            // effect's callback, after the move, rather than immediately.
            DialogHelper.FeatureEffect(MoveContent, new Vector3(0, -640, 0), () =>
            {
                BlockInput.SetActive(false);
                Loading.SetActive(false);

                // All teardown below, including history rows, provider tabs, cached cards,
                // container visibility and the alpha reset, runs only when the gold billing list
                // exists, that is after UpdateBillingDataIE has built it.
                if (ListBillingGold != null)
                {
                    // Walking from the last index down means each RemoveAt leaves the indices
                    // still to be visited unchanged.
                    for (var i = ListBillingGold.Count - 1; i >= 0; i--)
                    {
                        var item = ListBillingGold[i];
                        ListBillingGold.RemoveAt(i);
                        Destroy(item.gameObject);
                    }
                    ListBillingGold.Clear();
                    ListBillingGold = null;
                    for (var i = ListBillingSilver.Count - 1; i >= 0; i--)
                    {
                        var item = ListBillingSilver[i];
                        ListBillingSilver.RemoveAt(i);
                        Destroy(item.gameObject);
                    }
                    ListBillingSilver.Clear();
                    ListBillingSilver = null;
                    // History rows are destroyed here as well as on history-tab deactivation; the
                    // list object itself is kept and reused.
                    for (var i = ListHistory.Count - 1; i >= 0; i--)
                    {
                        var item = ListHistory[i];
                        ListHistory.RemoveAt(i);
                        Destroy(item.gameObject);
                    }
                    ListHistory.Clear();
                    // The id map is cleared together with the provider tabs, so the next
                    // UpdateProvidersTabIE can add the same ids again without a duplicate-key
                    // error.
                    providerDict.Clear();
                    if (ListProviders != null)
                    {
                        for (var i = ListProviders.Count - 1; i >= 0; i--)
                        {
                            var item = ListProviders[i];
                            ListProviders.RemoveAt(i);
                            Destroy(item.gameObject);
                        }
                        ListProviders.Clear();
                        ListProviders = null;
                    }
                    // Each provider's cached cards are destroyed, and then the dictionary is
                    // emptied so the next provider visit builds fresh rows.
                    foreach (var list in providerCardDict.Values)
                    {
                        for (var i = list.Count - 1; i >= 0; i--)
                        {
                            var item = list[i];
                            list.RemoveAt(i);
                            Destroy(item.gameObject);
                        }
                    }
                    providerCardDict.Clear();

                    ContainerWeb.SetActive(false);
                    ContainerBilling.SetActive(false);
                    ContainerNapThe.SetActive(false);
                    ContainerHistory.SetActive(false);

                    // Tab buttons are kept for reuse on the next open; only their selected state
                    // is cleared.
                    if (BtnHistory != null)
                    {
                        BtnHistory.SetSelect(false);
                    }
                    if (BtnBilling != null)
                    {
                        BtnBilling.SetSelect(false);
                    }
                    if (BtnWeb != null)
                    {
                        BtnWeb.SetSelect(false);
                    }
                    if (BtnNapThe != null)
                    {
                        BtnNapThe.SetSelect(false);
                    }

                    thisWidget.alpha = 0;
                }
            }, 0.3f);

        }

        #region User Action
        /// <summary>
        /// Fades the main content out and opens the ratio panel; ShowAlpha is subscribed to that
        /// panel's close event in Awake to bring the content back.
        /// </summary>
        private void OpenRatio()
        {
            HideAlpha();
            ratioScript.Open();
        }

        /// <summary>
        /// Top-level tab buttons send "ChangeToTab" with a boxed int "index": 0 billing, 1 card
        /// top-up, 2 web, 3 history.
        /// </summary>
        private void ChangeToBillingTab(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            Dictionary<String, System.Object> param = new Dictionary<String, System.Object>();
            param.Add("index", 0);

            Controller.OnHandleEvent("ChangeToTab", param);
        }

        private void ChangeToNapTheTab(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            Dictionary<String, System.Object> param = new Dictionary<String, System.Object>();
            param.Add("index", 1);

            Controller.OnHandleEvent("ChangeToTab", param);
        }

        private void ChangeToWebTab(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            Dictionary<String, System.Object> param = new Dictionary<String, System.Object>();
            param.Add("index", 2);

            Controller.OnHandleEvent("ChangeToTab", param);
        }

        private void ChangeToHistoryTab(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            Dictionary<String, System.Object> param = new Dictionary<String, System.Object>();
            param.Add("index", 3);

            Controller.OnHandleEvent("ChangeToTab", param);
        }

        /// <summary>
        /// Billing sub-tab buttons send "ChangeToBillingTab" with the BillingTab enum value boxed
        /// under "tab".
        /// </summary>
        private void ChangeToBillingGoldTab(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            Dictionary<String, System.Object> param = new Dictionary<String, System.Object>();
            param.Add("tab", PanelIAPController.BillingTab.GOLD);

            Controller.OnHandleEvent("ChangeToBillingTab", param);
        }

        private void ChangeToBillingSilverTab(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            Dictionary<String, System.Object> param = new Dictionary<String, System.Object>();
            param.Add("tab", PanelIAPController.BillingTab.SILVER);

            Controller.OnHandleEvent("ChangeToBillingTab", param);
        }

        private void ChangeToBillingExchangeTab(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            Dictionary<String, System.Object> param = new Dictionary<string, object>();
            param.Add("tab", PanelIAPController.BillingTab.EXCHANGE);

            Controller.OnHandleEvent("ChangeToBillingTab", param);
        }

        /// <summary>
        /// Exchange button handler: validates the gold amount, previews the silver amount, checks
        /// the user's gold balance, and only then shows loading and asks the controller to
        /// exchange.
        /// </summary>
        private void ExchangeGoldToSilver()
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            // An empty gold input does nothing: no request, no reset, no popup.
            if (!string.IsNullOrEmpty(InputGold.value))
            {
                long gold = Convert.ToInt64(InputGold.value);
                // Zero or a negative amount is reset to 1 gold and the matching silver, and no
                // request is sent.
                if (gold <= 0)
                {
                    InputGold.value = "1";
                    gold = 1;
                    InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(conversionRate);
                }
                else
                {
                    // The silver preview is written before the balance check; with a rate of 100
                    // and 5 gold typed, the silver box shows 500 even if the request is then
                    // refused.
                    InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(gold * conversionRate);
                    // Not enough gold resets the form to 1 gold and shows an alert instead of
                    // sending the request.
                    if (ClientHelper.UserInfo.CASH_GOLD < gold)
                    {
                        InputGold.value = "1";
                        gold = 1;
                        InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(conversionRate);
                        PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("lobby_iap_notenoughgold"), null, "ok_default", -1, string.Empty);
                        return;
                    }
                    // The loading overlay stays up until ExchangeSuccessIE or ExchangeFailIE hides
                    // it.
                    ShowLoadingProcess(true);
                    Dictionary<string, System.Object> param = new Dictionary<string, System.Object>();
                    // The controller receives the amount re-parsed from InputGold as a boxed long
                    // under "gold"; at this point it equals the validated gold value.
                    param.Add("gold", Convert.ToInt64(InputGold.value));
                    Controller.OnHandleEvent("ExchangeGoldToSilver", param);
                }
            }

        }

        /// <summary>
        /// Submit handler for the gold box: a non-zero amount above the balance is lowered to the
        /// whole balance, or to 1 when the balance is 0, and an alert is shown; otherwise silver is
        /// recomputed as amount times rate.
        /// </summary>
        private void OnInputGoldSubmit()
        {
            long temp = Convert.ToInt64(InputGold.value);
            if (temp != 0)
            {
                if (ClientHelper.UserInfo.CASH_GOLD < temp)
                {
                    // With 40 gold owned, a rate of 100 and 90 typed, the box becomes 40 and
                    // silver 4000; with 0 gold owned it becomes 1 and 100.
                    if (ClientHelper.UserInfo.CASH_GOLD != 0)
                    {
                        InputGold.value = ClientHelper.UserInfo.CASH_GOLD.ToString();
                        InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(ClientHelper.UserInfo.CASH_GOLD * conversionRate);
                    }
                    else
                    {
                        InputGold.value = "1";
                        InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(1 * conversionRate);
                    }

                    PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("lobby_iap_notenoughgold"), null, "ok_default", -1, string.Empty);
                    return;
                }
                InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(temp * conversionRate);
            }
            else
            {
                // An entry of zero is replaced by the minimum of 1 gold and its silver value.
                InputGold.value = "1";
                InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(1 * conversionRate);
            }

        }

        /// <summary>
        /// Submit handler for the silver box: below one gold's worth it snaps to exactly one gold;
        /// otherwise it derives whole gold and rewrites silver as a multiple of the rate. With a
        /// rate of 100, typing 250 gives 2 gold and 200 silver, and typing 50 gives 1 gold and 100
        /// silver.
        /// </summary>
        private void OnInputSilverSubmit()
        {
            long temp = Convert.ToInt64(InputSilver.value);
            if (temp < conversionRate)
            {
                InputSilver.value = conversionRate.ToString();
                InputGold.value = "1";
                return;
            }
            // Integer division drops the remainder, so silver is always rounded down to the
            // nearest whole gold's worth.
            int gold = (int)(Convert.ToInt64(InputSilver.value) / conversionRate);
            InputGold.value = gold.ToString();
            InputSilver.value = (gold * conversionRate).ToString();
        }

        /// <summary>
        /// Bound by name through EventDelegate in UpdateBillingDataIE, so its name and its
        /// parameter order (index, isGold, ProductID) must stay as they are. It records which
        /// currency is being bought and starts the store purchase for the product id.
        /// </summary>
        private void OnBillingClick(int index, bool isGold, string ProductID)
        {
            ShowLoadingProcess(true);
            if (isGold)
            {
                Debug.Log("Gold: " + index);
                billingCashType = 1;
            }
            else
            {
                Debug.Log("Silver: " + index);
                billingCashType = 0;
            }

            // The overlay shown above stays until BillingEventImpl reports back; OnError hides it,
            // and OnPurchaseResult hands the result to the controller.
            BillingAndroid.PurchaseItem(ProductID);
        }

        /// <summary>
        /// Card-row click handler: stores the card's coin type and provider id for PurchaseByNapThe
        /// and sets the input hints. It then fades the main content out and the card-entry panel
        /// in.
        /// </summary>
        private void OpenNapTheContainer(GameObject sender)
        {
            IapCardScript card = sender.GetComponent<IapCardScript>();
            cashType = card.TypeCoin;
            cashInMethod = card.ProviderID;
            InputCardSeri.defaultText = LangHelper.GetText("lobby_iap_cardcharging_input_seri");
            InputCardCode.defaultText = LangHelper.GetText("lobby_iap_cardcharging_input_code");
            Debug.Log("Cash Type: " + cashType);

            HideAlpha();
            // Tweens the entry panel's alpha from its current value to 1 over ALPHA_DURATION, so
            // repeated clicks continue from wherever the fade is.
            DOTween.To(() =>
            {
                return MoveContentNapThe.alpha;
            }, (x) =>
            {
                MoveContentNapThe.alpha = x;
            }, 1, ALPHA_DURATION);
        }

        /// <summary>
        /// Clears both card inputs, fades the main content back in and fades the entry panel out;
        /// used by both the close and the cancel button.
        /// </summary>
        private void CloseNapTheContainer()
        {
            InputCardCode.value = string.Empty;
            InputCardSeri.value = string.Empty;
            ShowAlpha();
            DOTween.To(() =>
            {
                return MoveContentNapThe.alpha;
            }, (x) =>
            {
                MoveContentNapThe.alpha = x;
            }, 0, ALPHA_DURATION);
        }

        /// <summary>
        /// Validates in a fixed order and shows one alert for the first failure: empty code, empty
        /// serial, code not digits or spaces, then serial length. Only input that passes all four
        /// checks is sent to the controller.
        /// </summary>
        private void PurchaseByNapThe()
        {
            if (String.IsNullOrEmpty(InputCardCode.value))
            {
                PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("lobby_iap_purchase_code_empty"), null, "ok_default", -1, string.Empty);
            }
            else if (string.IsNullOrEmpty(InputCardSeri.value))
            {
                PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("lobby_iap_purchase_seri_empty"), null, "ok_default", -1, string.Empty);
            }
            else if (!regexCode.IsMatch(InputCardCode.value))
            {
                PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("lobby_iap_purchase_code_format"), null, "ok_default", -1, string.Empty);
            }
            else if (9 > InputCardSeri.value.Length || 15 < InputCardSeri.value.Length)
            {
                PopupViewScript.GetInstance().ShowAlertPopup(LangHelper.GetText("lobby_iap_purchase_seri_len"), null, "ok_default", -1, string.Empty);
            }
            else
            {
                // Loading stays on until a success or failure updater hides it; ShowSuccessIE also
                // clears the card inputs.
                ShowLoadingProcess(true);

                Dictionary<string, System.Object> param = new Dictionary<string, System.Object>();
                param.Add("id", cashInMethod);
                param.Add("cardCode", InputCardCode.value);
                param.Add("cardSeri", InputCardSeri.value);
                param.Add("cashType", cashType);

                Controller.OnHandleEvent("PurchaseByNapThe", param);
            }
        }

        /// <summary>
        /// Provider tab click: shows loading, sends the tapped tab's provider id to the controller
        /// as "providerID", and scrolls the card list back to its start.
        /// </summary>
        private void ChangeToProviderTab(GameObject sender)
        {
            SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);

            ShowLoadingProcess(true);

            ProviderTabItemScript tempProvider = sender.GetComponent<ProviderTabItemScript>();

            Dictionary<string, System.Object> param = new Dictionary<string, System.Object>();
            param.Add("providerID", tempProvider.ProviderID);

            Controller.OnHandleEvent("ChangeToProviderTab", param);

            CardListScrollView.ResetPosition();
        }
        #endregion

        #region Alpha
        /// <summary>
        /// Fades the main content to invisible over ALPHA_DURATION, starting from its current
        /// alpha.
        /// </summary>
        public void HideAlpha()
        {
            Debug.Log("Hide Alpha");
            DOTween.To(() =>
            {
                return thisWidget.alpha;
            }, (x) =>
            {
                thisWidget.alpha = x;
            }, 0, ALPHA_DURATION);
        }

        /// <summary>
        /// Fades the main content back to fully visible; paired with HideAlpha by OpenRatio, by the
        /// ratio panel's close event and by the card-entry panel.
        /// </summary>
        public void ShowAlpha()
        {
            DOTween.To(() =>
            {
                return thisWidget.alpha;
            }, (x) =>
            {
                thisWidget.alpha = x;
            }, 1, ALPHA_DURATION);
        }
        #endregion

        #region Update Method
        /// <summary>
        /// Updater form of the loading toggle; "isShow" must be a boxed bool, because the cast
        /// unboxes it directly.
        /// </summary>
        private void ShowLoadingProcess(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            bool isShow = (bool)param["isShow"];

            ienu = ShowLoadingProcessIE(isShow, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        /// <summary>
        /// Besides toggling the overlay it resets the card list scroll position, then waits one
        /// frame before signalling the end.
        /// </summary>
        private IEnumerator ShowLoadingProcessIE(bool isShow, OnIEnumeratorEnd end)
        {
            ShowLoadingProcess(isShow);
            CardListScrollView.ResetPosition();
            yield return null;

            end.OnEnd(this);
        }

        /// <summary>
        /// Direct toggle used by this class's own methods and by BillingEventImpl, without going
        /// through a coroutine.
        /// </summary>
        private void ShowLoadingProcess(bool isShow)
        {
            Loading.SetActive(isShow);
        }

        /// <summary>
        /// Receives the payment categories under "payCates" as an InfoPayCate array and builds the
        /// top tab row from them.
        /// </summary>
        private void UpdateCateTabs(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            PAY0_Response.InfoPayCate[] payCates = (PAY0_Response.InfoPayCate[])param["payCates"];

            ienu = UpdateCateTabsIE(payCates, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        /// <summary>
        /// Creates at most one button per tab kind, labels it from each category, and always
        /// appends the history tab last. When there are one or two categories it splits
        /// TitleTabBG's width evenly among the tabs, then repositions the grid a frame later.
        /// </summary>
        private IEnumerator UpdateCateTabsIE(PAY0_Response.InfoPayCate[] payCates, OnIEnumeratorEnd end)
        {
            for (int i = 0; i < payCates.Length; i++)
            {
                switch (payCates[i].Type)
                {
                    // Buttons are created only while null and get their click handler at creation;
                    // later calls only update the label.
                    case (int)Enums.PAY_TYPE.NAP_THE:
                        if (BtnNapThe == null)
                        {
                            var btnObj = (NGUITools.AddChild(TabGrid.gameObject, TabPrf));
                            BtnNapThe = btnObj.GetComponent<IAPTabItemScript>();
                            UIEventListener.Get(BtnNapThe.gameObject).onClick += ChangeToNapTheTab;
                        }
                        BtnNapThe.SetLbl(payCates[i].Name);
                        break;

                    case (int)Enums.PAY_TYPE.WAP:
                        if (BtnBilling == null)
                        {
                            var btnObj = (NGUITools.AddChild(TabGrid.gameObject, TabPrf));
                            BtnBilling = btnObj.GetComponent<IAPTabItemScript>();
                            UIEventListener.Get(BtnBilling.gameObject).onClick += ChangeToBillingTab;
                        }
                        BtnBilling.SetLbl(payCates[i].Name);
                        break;

                    // IOS_VERIFY reuses the same billing button as WAP, so when both arrive they
                    // share one tab and the later name wins.
                    case (int)Enums.PAY_TYPE.IOS_VERIFY:
                        if (BtnBilling == null)
                        {
                            var btnObj = (NGUITools.AddChild(TabGrid.gameObject, TabPrf));
                            BtnBilling = btnObj.GetComponent<IAPTabItemScript>();
                            UIEventListener.Get(BtnBilling.gameObject).onClick += ChangeToBillingTab;
                        }
                        BtnBilling.SetLbl(payCates[i].Name);
                        break;

                    case (int)Enums.PAY_TYPE.WEB:
                        if (BtnWeb == null)
                        {
                            var btnObj = (NGUITools.AddChild(TabGrid.gameObject, TabPrf));
                            BtnWeb = btnObj.GetComponent<IAPTabItemScript>();
                            UIEventListener.Get(BtnWeb.gameObject).onClick += ChangeToWebTab;
                        }
                        BtnWeb.SetLbl(payCates[i].Name);
                        break;
                    // Categories of any other type get no tab.
                    default:
                        break;
                }
            }
            // The history tab is created after the loop, so it follows every category tab in the
            // grid.
            if (BtnHistory == null)
            {
                var btnObj = (NGUITools.AddChild(TabGrid.gameObject, TabPrf));
                BtnHistory = btnObj.GetComponent<IAPTabItemScript>();

                BtnHistory.SetLbl(LangHelper.GetText("lobby_iap_history"));
                UIEventListener.Get(BtnHistory.gameObject).onClick += ChangeToHistoryTab;
            }
            // Marks the history tab as the last one and hides its second separator.
            BtnHistory.ShowSecondSeperator(false);
            BtnHistory.IsLast = true;
            // Two categories plus history make three tabs: with TitleTabBG 600 wide each gets 200.
            // Any count other than one or two leaves widths and cellWidth unchanged.
            if (payCates.Length == 2)
            {
                int tabWidth = TitleTabBG.width / 3;
                Debug.Log("Cate w: " + tabWidth);
                BtnHistory.SetWidth(tabWidth);
                for (int i = 0; i < payCates.Length; i++)
                {
                    switch (payCates[i].Type)
                    {
                        case (int)Enums.PAY_TYPE.NAP_THE:
                            BtnNapThe.SetWidth(tabWidth);
                            break;
                        case (int)Enums.PAY_TYPE.WAP:
                            BtnBilling.SetWidth(tabWidth);
                            break;
                        case (int)Enums.PAY_TYPE.IOS_VERIFY:
                            BtnBilling.SetWidth(tabWidth);
                            break;
                        case (int)Enums.PAY_TYPE.WEB:
                            BtnWeb.SetWidth(tabWidth);
                            break;
                        default:
                            break;
                    }
                }
                GridTab.cellWidth = tabWidth;
            }
            else if (payCates.Length == 1)
            {
                // One category plus history make two tabs of half the width, for example 300 each
                // when TitleTabBG is 600 wide.
                int tabWidth = TitleTabBG.width / 2;
                BtnHistory.SetWidth(tabWidth);
                switch (payCates[0].Type)
                {
                    case (int)Enums.PAY_TYPE.NAP_THE:
                        BtnNapThe.SetWidth(tabWidth);
                        break;
                    case (int)Enums.PAY_TYPE.WAP:
                        BtnBilling.SetWidth(tabWidth);
                        break;
                    case (int)Enums.PAY_TYPE.IOS_VERIFY:
                        BtnBilling.SetWidth(tabWidth);
                        break;
                    case (int)Enums.PAY_TYPE.WEB:
                        BtnWeb.SetWidth(tabWidth);
                        break;
                    default:
                        break;
                }
                GridTab.cellWidth = tabWidth;
            }
            // Grid layout and the tab scroll reset run one frame after the buttons are created and
            // resized.
            yield return null;
            GridTab.Reposition();
            ScrollViewTab.ResetPosition();
            end.OnEnd(this);
        }

        /// <summary>
        /// Attaches handlers to the fixed widgets. EventDelegate.Set replaces any delegate already
        /// on a list, while the UIEventListener onClick handlers are added with +=.
        /// </summary>
        private void SetUserActionControlActive()
        {
            UIEventListener.Get(BtnClose).onClick += Close;

            EventDelegate.Set(BtnRatio.onClick, OpenRatio);

            // The tab buttons are assigned only in UpdateCateTabsIE, which attaches its own click
            // handler; these are subscribed here only if they already exist.
            if (BtnBilling != null)
            {
                UIEventListener.Get(BtnBilling.gameObject).onClick += ChangeToBillingTab;
            }
            if (BtnNapThe != null)
            {
                UIEventListener.Get(BtnNapThe.gameObject).onClick += ChangeToNapTheTab;
            }
            if (BtnWeb != null)
            {
                UIEventListener.Get(BtnWeb.gameObject).onClick += ChangeToWebTab;
            }
            if (BtnHistory != null)
            {
                UIEventListener.Get(BtnHistory.gameObject).onClick += ChangeToHistoryTab;
            }

            UIEventListener.Get(TabGold.gameObject).onClick += ChangeToBillingGoldTab;
            UIEventListener.Get(TabSilver.gameObject).onClick += ChangeToBillingSilverTab;
            UIEventListener.Get(TabExchange.gameObject).onClick += ChangeToBillingExchangeTab;
            EventDelegate.Set(BtnExchange.onClick, ExchangeGoldToSilver);
            EventDelegate.Set(InputGold.onSubmit, OnInputGoldSubmit);
            EventDelegate.Set(InputSilver.onSubmit, OnInputSilverSubmit);

            EventDelegate.Set(BtnCloseCardCharging.onClick, CloseNapTheContainer);
            EventDelegate.Set(BtnCancelNapThe.onClick, CloseNapTheContainer);
            EventDelegate.Set(BtnAgreeToNapThe.onClick, PurchaseByNapThe);
        }

        /// <summary>
        /// Failure updater: takes the message under "msg" and runs GetDataFailAndCloseIE.
        /// </summary>
        private void GetDataFailAndClose(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            string msg = param["msg"] as string; ;

            ienu = GetDataFailAndCloseIE(msg, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        /// <summary>
        /// Hides loading and shows the message in an alert with no callback.
        /// </summary>
        private IEnumerator GetDataFailAndCloseIE(string msg, OnIEnumeratorEnd end)
        {
            ShowLoadingProcess(false);
            PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "ok_default", -1, string.Empty);

            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Closes the panel through the same private Close that the close button uses.
        /// </summary>
        private void GetDataFailOnClick()
        {
            Close();
        }

        /// <summary>
        /// Failure updater for data requests: hides loading and shows the message from "msg".
        /// </summary>
        private void GetDataFail(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            string msg = param["msg"] as string;

            ienu = GetDataFailIE(msg, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        private IEnumerator GetDataFailIE(string msg, OnIEnumeratorEnd end)
        {
            ShowLoadingProcess(false);
            PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "ok_default", -1, string.Empty);

            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Exchange failure updater: along with the alert it resets the exchange form to 1 gold and
        /// its silver value.
        /// </summary>
        private void ExchangeFail(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            string msg = param["msg"] as string;

            ienu = ExchangeFailIE(msg, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        private IEnumerator ExchangeFailIE(string msg, OnIEnumeratorEnd end)
        {
            ShowLoadingProcess(false);
            InputGold.value = "1";
            InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(conversionRate);
            PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "ok_default", -1, string.Empty);

            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Does no UI work of its own; its coroutine only waits a frame and signals completion.
        /// </summary>
        private void ShowUI(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();

            ienu = ShowUIIE(callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        private IEnumerator ShowUIIE(OnIEnumeratorEnd end)
        {
            yield return null;

            end.OnEnd(this);
        }

        /// <summary>
        /// "tab" must be a boxed int, which is cast to LobbyIAPTab. The matching tab button must
        /// already exist, because the coroutine dereferences it.
        /// </summary>
        private void ActiveTab(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            PanelIAPController.LobbyIAPTab tab = (PanelIAPController.LobbyIAPTab)(int)param["tab"];

            ienu = ActiveTabIE(tab, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        /// <summary>
        /// Selects the tab's button and shows its container; an unmatched value only waits a frame.
        /// </summary>
        private IEnumerator ActiveTabIE(PanelIAPController.LobbyIAPTab tab, OnIEnumeratorEnd end)
        {
            switch (tab)
            {
                case PanelIAPController.LobbyIAPTab.BILLING:
                    BtnBilling.SetSelect(true);
                    ContainerBilling.SetActive(true);
                    break;
                case PanelIAPController.LobbyIAPTab.NAP_THE:
                    BtnNapThe.SetSelect(true);
                    ContainerNapThe.SetActive(true);
                    break;
                case PanelIAPController.LobbyIAPTab.WEB:
                    BtnWeb.SetSelect(true);
                    ContainerWeb.SetActive(true);
                    break;
                case PanelIAPController.LobbyIAPTab.HISTORY:
                    BtnHistory.SetSelect(true);
                    ContainerHistory.SetActive(true);
                    break;
            }
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Same "tab" contract as ActiveTab, with the reverse effect on the button and the
        /// container.
        /// </summary>
        private void DeactiveTab(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            PanelIAPController.LobbyIAPTab tab = (PanelIAPController.LobbyIAPTab)(int)param["tab"];

            ienu = DeactiveTabIE(tab, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        private IEnumerator DeactiveTabIE(PanelIAPController.LobbyIAPTab tab, OnIEnumeratorEnd end)
        {
            switch (tab)
            {
                case PanelIAPController.LobbyIAPTab.BILLING:
                    BtnBilling.SetSelect(false);
                    ContainerBilling.SetActive(false);
                    break;
                case PanelIAPController.LobbyIAPTab.NAP_THE:
                    // Leaving the card tab resets the provider list scroll so it starts at the top
                    // next time.
                    CardProviderScrollView.ResetPosition();
                    BtnNapThe.SetSelect(false);
                    ContainerNapThe.SetActive(false);
                    break;
                case PanelIAPController.LobbyIAPTab.WEB:
                    BtnWeb.SetSelect(false);
                    ContainerWeb.SetActive(false);
                    break;
                case PanelIAPController.LobbyIAPTab.HISTORY:
                    BtnHistory.SetSelect(false);
                    ContainerHistory.SetActive(false);
                    // Leaving history hides the no-data marker and destroys every history row, so
                    // returning needs fresh records from UpdateHistoryData.
                    HistoryNodata.SetActive(false);

                    //Clear History
                    int length = ListHistory.Count;
                    for (int i = length - 1; i >= 0; i--)
                    {
                        HistoryItemScript item = ListHistory[i];
                        ListHistory.RemoveAt(i);
                        Destroy(item.gameObject);
                    }
                    ListHistory.Clear();
                    break;
            }
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// "tab" is a boxed int cast to BillingTab.
        /// </summary>
        private void ActiveBillingTab(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            PanelIAPController.BillingTab tab = (PanelIAPController.BillingTab)(int)param["tab"];

            ienu = ActiveBillingTabIE(tab, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        private IEnumerator ActiveBillingTabIE(PanelIAPController.BillingTab tab, OnIEnumeratorEnd end)
        {
            // When the base view reports it is destroyed, the widgets are not touched, but the
            // coroutine still signals its end.
            if (!isdestroyed)
            {
                switch (tab)
                {
                    case PanelIAPController.BillingTab.GOLD:
                        // Selected state: the selected sprite, a white label and the content
                        // shown; the exchange tab has no label to recolour.
                        TabGold.spriteName = "btn_lobby_purchase_list_tab_selected";
                        LblGold.color = Color.white;
                        ContentGoldBilling.SetActive(true);
                        break;
                    case PanelIAPController.BillingTab.SILVER:
                        TabSilver.spriteName = "btn_lobby_purchase_list_tab_selected";
                        LblSilver.color = Color.white;
                        ContentSilverBilling.SetActive(true);
                        break;
                    case PanelIAPController.BillingTab.EXCHANGE:
                        TabExchange.spriteName = "btn_lobby_purchase_list_tab_selected";
                        ContentExchangeBilling.SetActive(true);
                        break;
                }
            }

            yield return null;
            end.OnEnd(this);
        }

        private void DeactiveBillingTab(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            PanelIAPController.BillingTab tab = (PanelIAPController.BillingTab)(int)param["tab"];

            ienu = DeactiveBillingTabIE(tab, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        private IEnumerator DeactiveBillingTabIE(PanelIAPController.BillingTab tab, OnIEnumeratorEnd end)
        {
            switch (tab)
            {
                case PanelIAPController.BillingTab.GOLD:
                    TabGold.spriteName = "btn_lobby_purchase_provider";
                    // The unselected label colour is RGB 231, 230, 225 out of 255; the same colour
                    // marks unselected provider names.
                    LblGold.color = new Color(231f / 255, 230f / 255, 225f / 255);
                    BillingGoldScrollView.ResetPosition();
                    ContentGoldBilling.SetActive(false);
                    break;
                case PanelIAPController.BillingTab.SILVER:
                    TabSilver.spriteName = "btn_lobby_purchase_provider";
                    LblSilver.color = new Color(231f / 255, 230f / 255, 225f / 255);
                    BillingSilverScrollView.ResetPosition();
                    ContentSilverBilling.SetActive(false);
                    break;
                case PanelIAPController.BillingTab.EXCHANGE:
                    TabExchange.spriteName = "btn_lobby_purchase_provider";
                    ContentExchangeBilling.SetActive(false);
                    break;
            }
            yield return null;
            end.OnEnd(this);
        }

        #region History
        /// <summary>
        /// "records" is read with as, so any other type there arrives as null.
        /// </summary>
        private void UpdateHistoryData(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            PAY9_Response.Record[] records = param["records"] as PAY9_Response.Record[];

            ienu = UpdateHistoryDataIE(records, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        /// <summary>
        /// Spawns one history row per record below the existing anchors and fills in time, type,
        /// price and amount; an empty array only shows the no-data marker.
        /// </summary>
        private IEnumerator UpdateHistoryDataIE(PAY9_Response.Record[] records, OnIEnumeratorEnd end)
        {
            if (records.Length == 0)
            {
                HistoryNodata.SetActive(true);
            }
            else
            {
                HistoryNodata.SetActive(false);
                for (int i = 0; i < records.Length; i++)
                {
                    var obj = NGUITools.AddChild(HistoryScrollView.gameObject, HistoryItemPrf);
                    var item = obj.GetComponent<HistoryItemScript>();
                    Debug.Log("History Time[" + i + "]: " + records[i].Time);
                    Debug.Log("Type: " + records[i].CashType);
                    Debug.Log("Gold: " + records[i].CashGold);
                    Debug.Log("Silver: " + records[i].CashSilver);

                    item.SetScrollView(HistoryScrollView);

                    item.UpdateAnchor(TitleBG, TitleTime, TitleType, TitlePrice, TitleCash);

                    // Rows stack downward at whole row heights: record i sits at y = -i * height.
                    item.transform.localPosition = new Vector3(0, -i * item.GetHeight(), 0);
                    item.LblTime.text = records[i].Time;
                    item.LblType.text = records[i].Type;
                    item.LblPrice.text = records[i].Price;
                    // Card top-ups show the silver amount with one icon. Otherwise a silver value
                    // of "0" or empty shows the gold amount, and any other silver value switches
                    // to the bonus layout showing both currencies.
                    if (records[i].CashType == (int)Enums.PAY_TYPE.NAP_THE)
                    {
                        item.transform.FindChild("Money").GetComponent<UISprite>().spriteName = "icon_tienbac64";
                        item.LblCash.text = records[i].CashSilver;
                    }
                    else if (records[i].CashSilver.Equals("0") || string.IsNullOrEmpty(records[i].CashSilver))
                    {
                        item.transform.FindChild("Money").GetComponent<UISprite>().spriteName = "icon_tienvang64";
                        item.LblCash.text = records[i].CashGold;
                    }
                    else
                    {
                        // In the bonus layout the single icon and cash label are hidden, and
                        // silver is written with a leading "+", so a silver value of 500 shows as
                        // "+500".
                        item.transform.FindChild("Money").gameObject.SetActive(false);
                        item.LblCash.gameObject.SetActive(false);
                        item.obj_Bonus.SetActive(true);
                        item.lbl_Gold.text = records[i].CashGold;
                        var strSilver = "+" + records[i].CashSilver;
                        item.LblCash.text = strSilver;
                        item.lbl_Silver.text = strSilver;
                    }

                    ListHistory.Add(item);
                }
                HistoryScrollView.ResetPosition();
            }
            yield return null;
            end.OnEnd(this);
        }
        #endregion

        #region Billing
        /// <summary>
        /// "conversionRate" must be a boxed int; the local variable shadows the field, which the
        /// coroutine assigns.
        /// </summary>
        private void UpdateConversionRate(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();

            int conversionRate = (int)param["conversionRate"];

            ienu = UpdateConversionRateIE(conversionRate, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        private IEnumerator UpdateConversionRateIE(int conversionRate, OnIEnumeratorEnd end)
        {
            // Besides storing the rate, the exchange form is reset to 1 gold and one rate's worth
            // of silver, for example 1 and 1000.
            this.conversionRate = conversionRate;

            InputGold.value = "1";
            InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(conversionRate);
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Receives the store packages under "package" and builds both billing lists once.
        /// </summary>
        private void UpdateBillingData(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            PAY2_Response.Package[] package = param["package"] as PAY2_Response.Package[];

            ienu = UpdateBillingDataIE(package, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        /// <summary>
        /// Runs only while the gold list is null, so repeat calls do nothing until the close
        /// teardown nulls it. Each package goes to the gold list when its TypeCoin is GOLD and to
        /// the silver list otherwise, with a separate row counter per list for stripes, position
        /// and click binding.
        /// </summary>
        private IEnumerator UpdateBillingDataIE(PAY2_Response.Package[] package, OnIEnumeratorEnd end)
        {
            if (ListBillingGold == null)
            {
                int goldCount = 0;
                int silverCount = 0;

                ListBillingGold = new List<BillingItemScript>();
                ListBillingSilver = new List<BillingItemScript>();
                for (int i = 0; i < package.Length; i++)
                {
                    if (package[i].TypeCoin == (int)Enums.PACKAGE_CASH_TYPE.GOLD)
                    {
                        var obj = NGUITools.AddChild(BillingGoldScrollView.gameObject, BillingItemPrf);
                        var item = (obj).GetComponent<BillingItemScript>();
                        // Odd rows get a transparent background for striping; row 0 instead shows
                        // its top and bottom separators, and other even rows keep the prefab's
                        // defaults.
                        if (goldCount % 2 != 0) //Alternate background color
                        {
                            item.BackGround.alpha = 0;
                        }
                        else if (goldCount == 0)
                        {
                            item.SeperatorBottom.gameObject.SetActive(true);
                            item.SeperatorTop.gameObject.SetActive(true);
                        }

                        item.ProductID = package[i].ProductId;
                        // CashGold arrives as text and is parsed to a long before formatting as a
                        // gold amount.
                        long temp = Convert.ToInt64(package[i].CashGold);
                        item.LblMoney.text = MoneyHelper.FormatAbsoluteGold(temp);
                        item.LblBtn.text = package[i].Money;
                        item.SetIcon(true);
                        if (!String.IsNullOrEmpty(package[i].Bonus))
                        {
                            item.Bonus.SetActive(true);
                            item.SetBonus(package[i].TypeBonus, package[i].Bonus);
                        }
                        item.transform.localPosition = new Vector3(0, -goldCount * item.GetHeight(), 0);
                        // The delegate targets OnBillingClick by name, and its parameters are
                        // bound in order: per-list row index, a flag set to true for gold, and the
                        // product id.
                        EventDelegate del = new EventDelegate(this, "OnBillingClick");
                        del.parameters[0].value = goldCount;
                        del.parameters[1].value = true;
                        del.parameters[2].value = item.ProductID;
                        EventDelegate.Set(item.BtnPurchase.onClick, del);
                        goldCount++;
                        ListBillingGold.Add(item);
                    }
                    else
                    {
                        var obj = NGUITools.AddChild(BillingSilverScrollView.gameObject, BillingItemPrf);
                        var item = (obj).GetComponent<BillingItemScript>();
                        if (silverCount % 2 != 0) //Alternate background color
                        {
                            item.BackGround.alpha = 0;
                        }
                        else if (silverCount == 0)
                        {
                            item.SeperatorBottom.gameObject.SetActive(true);
                            item.SeperatorTop.gameObject.SetActive(true);
                        }
                        // Silver rows read the package's CashSiver field and use the silver
                        // formatter and icon.
                        item.ProductID = package[i].ProductId;
                        long temp = Convert.ToInt64(package[i].CashSiver);
                        item.LblMoney.text = MoneyHelper.FormatAbsoluteSilver(temp);
                        item.LblBtn.text = package[i].Money;
                        item.SetIcon(false);
                        if (!String.IsNullOrEmpty(package[i].Bonus))
                        {
                            item.Bonus.SetActive(true);
                            item.SetBonus(package[i].TypeBonus, package[i].Bonus);
                        }
                        item.transform.localPosition = new Vector3(0, -silverCount * item.GetHeight(), 0);
                        EventDelegate del = new EventDelegate(this, "OnBillingClick");
                        del.parameters[0].value = silverCount;
                        del.parameters[1].value = false;
                        del.parameters[2].value = item.ProductID;
                        EventDelegate.Set(item.BtnPurchase.onClick, del);
                        silverCount++;
                        ListBillingSilver.Add(item);
                    }
                }
                // An empty list shows its no-data label; the label is not hidden again anywhere in
                // this class.
                if (ListBillingGold.Count == 0)
                {
                    LblNoGoldData.gameObject.SetActive(true);
                }
                if (ListBillingSilver.Count == 0)
                {
                    LblNoSilverData.gameObject.SetActive(true);
                }
                BillingGoldScrollView.ResetPosition();
                BillingSilverScrollView.ResetPosition();
            }
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Shows the success message; after starting the coroutine it clears the out-of-money state
        /// so a later close does not invoke CloseCallBack.
        /// </summary>
        private void ShowSuccess(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            string msg = param["msg"] as string;

            ienu = ShowSuccessIE(msg, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
            CloseCallBack = null;
            is_out_of_money = false;
        }

        /// <summary>
        /// Hides loading, clears the card inputs and shows the message; the footer is refreshed
        /// from the user info only when the loaded scene is "MainGame".
        /// </summary>
        private IEnumerator ShowSuccessIE(string msg, OnIEnumeratorEnd end)
        {
            ShowLoadingProcess(false);
            InputCardCode.value = string.Empty;
            InputCardSeri.value = string.Empty;
            PopupViewScript.GetInstance().ShowAlertPopup(msg, null, "ok_default", -1, string.Empty);

            if (Application.loadedLevelName == "MainGame")
            {
                FooterViewScript.Instance.UpdateMoneyUser(ClientHelper.UserInfo.CASH_GOLD, ClientHelper.UserInfo.CASH_SILVER);
            }

            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// "gold" and "silver" must be boxed longs, because a boxed int would fail the unboxing
        /// cast.
        /// </summary>
        private void ExchangeSuccess(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            long gold = (long)param["gold"];
            long silver = (long)param["silver"];
            string msg = param["msg"] as string;

            ienu = ExchangeSuccessIE(gold, silver, msg, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        /// <summary>
        /// Resets the exchange form, pushes the new balances from the parameters to the footer
        /// without a scene check, and shows the message with ExchangeSuccessCallback attached.
        /// </summary>
        private IEnumerator ExchangeSuccessIE(long gold, long silver, string msg, OnIEnumeratorEnd end)
        {
            ShowLoadingProcess(false);
            InputGold.value = "1";
            InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(conversionRate);
            FooterViewScript.Instance.UpdateMoneyUser(gold, silver);

            PopupViewScript.GetInstance().ShowAlertPopup(msg, ExchangeSuccessCallback, "ok_default", -1, string.Empty);
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Passed to the success alert as its callback; pulses both currency labels to 1.5 times
        /// their size and back.
        /// </summary>
        private void ExchangeSuccessCallback()
        {
            LblGold.transform.DOScale(1.5f, SCALE_DURATION).SetLoops(2, LoopType.Yoyo);
            LblSilver.transform.DOScale(1.5f, SCALE_DURATION).SetLoops(2, LoopType.Yoyo);
        }
        #endregion

        #region NapThe
        /// <summary>
        /// Receives the card providers under "pays" and builds their tabs once.
        /// </summary>
        private void UpdateProvidersTab(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            PAY1_Response.InfoPay[] pays = param["pays"] as PAY1_Response.InfoPay[];

            ienu = UpdateProvidersTabIE(pays, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        /// <summary>
        /// Runs only while ListProviders is null. It spawns one inactive tab per provider, named
        /// and imaged from the provider name, tagged with its id and wired to ChangeToProviderTab,
        /// and it records each tab in providerDict.
        /// </summary>
        private IEnumerator UpdateProvidersTabIE(PAY1_Response.InfoPay[] pays, OnIEnumeratorEnd end)
        {
            if (ListProviders == null)
            {
                ListProviders = new List<ProviderTabItemScript>();
                for (int i = 0; i < pays.Length; ++i)
                {
                    var obj = NGUITools.AddChild(CardProviderScrollView.gameObject, ProviderTabPrf);
                    var item = obj.GetComponent<ProviderTabItemScript>();
                    // Tabs are spaced by their height plus 30, so with 100-high tabs the third
                    // sits at y = -260.
                    item.transform.localPosition = new Vector3(0, -i * (item.GetHeight() + 30), 0);
                    item.SetActive(false);
                    item.SetData(pays[i].Name, PROVIDER_PREFIX + pays[i].Name);
                    item.ProviderID = pays[i].Id;
                    UIEventListener.Get(item.gameObject).onClick += ChangeToProviderTab;
                    ListProviders.Add(item);
                    // Dictionary.Add throws on a repeated id, so each provider id in "pays" must
                    // be unique.
                    providerDict.Add(pays[i].Id, item);
                }
                CardProviderScrollView.ResetPosition();
            }
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// "providerID" must be a string, because it is cast directly.
        /// </summary>
        private void ActiveProviderTab(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            string providerID = (string)param["providerID"];

            ienu = ActiveProviderTabIE(providerID, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        /// <summary>
        /// Highlights the provider's tab with a white name; a provider id missing from providerDict
        /// throws KeyNotFoundException.
        /// </summary>
        private IEnumerator ActiveProviderTabIE(string providerID, OnIEnumeratorEnd end)
        {
            Debug.Log("Active Tab: " + providerID);
            ProviderTabItemScript tempProvider = providerDict[providerID];
            tempProvider.SetActive(true);
            tempProvider.LblName.color = Color.white;
            yield return null;

            end.OnEnd(this);
        }

        private void DeactiveProviderTab(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            string providerID = (string)param["providerID"];

            ienu = DeactiveProviderTabIE(providerID, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        /// <summary>
        /// Unhighlights the tab and hides any cached cards for that provider, leaving them in
        /// providerCardDict for reuse.
        /// </summary>
        private IEnumerator DeactiveProviderTabIE(string providerID, OnIEnumeratorEnd end)
        {
            ProviderTabItemScript tempProvider = providerDict[providerID];
            tempProvider.LblName.color = new Color(231f / 255, 230f / 255, 225f / 255);
            tempProvider.SetActive(false);

            if (providerCardDict.ContainsKey(providerID))
            {
                var list = providerCardDict[providerID];
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].gameObject.SetActive(false);
                }
            }
            yield return null;
            end.OnEnd(this);
        }

        /// <summary>
        /// Receives the provider id and its packages under "providerID" and "packages" and shows
        /// that provider's card rows.
        /// </summary>
        private void UpdateCardChargingContent(Dictionary<string, object> param)
        {
            OnIEnumeratorEnd callback = new OnIEnumeratorEnd();
            string providerID = param["providerID"] as string;
            PAY2_Response.Package[] package = param["packages"] as PAY2_Response.Package[];

            ienu = UpdateCardChargingContentIE(providerID, package, callback);
            ienus = new IEnumeratorS(ienu, callback);

            RunViewScript(ienus);
        }

        /// <summary>
        /// Shows the card rows for one provider. Cached rows are reactivated after a 0.2 second
        /// wait. Otherwise one row per package is spawned, filled by coin type, wired to
        /// OpenNapTheContainer and cached. Both paths hide loading and reset the list scroll.
        /// </summary>
        private IEnumerator UpdateCardChargingContentIE(string providerID, PAY2_Response.Package[] packages, OnIEnumeratorEnd end)
        {
            if (providerCardDict.ContainsKey(providerID))
            {
                ShowLoadingProcess(false);
                // The wait is 200 / 1000 = 0.2 seconds, and loading is hidden both before and
                // after it.
                yield return new WaitForSeconds(200f / 1000f);
                ShowLoadingProcess(false);
                List<IapCardScript> list = providerCardDict[providerID];
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].gameObject.SetActive(true);
                }
            }
            else
            {
                List<IapCardScript> list = new List<IapCardScript>();
                for (int i = 0; i < packages.Length; i++)
                {
                    var obj = NGUITools.AddChild(CardListScrollView.gameObject, CardItemPrf);
                    var item = obj.GetComponent<IapCardScript>();
                    item.name = providerID;
                    item.ProviderID = providerID;
                    item.SetMoney(packages[i].Money);
                    // Odd rows hide their background for striping, and rows stack downward at
                    // whole row heights.
                    item.HideBackGround(i % 2 != 0);
                    item.SetScrollView(CardListScrollView);
                    item.transform.localPosition = new Vector3(0, -i * item.GetHeight(), 0);
                    item.TypeCoin = packages[i].TypeCoin;
                    long temp = 0;
                    // SILVER and GOLD fill only the first slot with that currency. BOTH puts gold
                    // in the first slot and silver in the second. Any other TypeCoin leaves both
                    // slots as the prefab has them.
                    switch (packages[i].TypeCoin)
                    {
                        case (int)Enums.PACKAGE_CASH_TYPE.SILVER:
                            item.ShowFirstItem(true);
                            item.SetFirstItemGoldOrSilver(false);
                            temp = Convert.ToInt64(packages[i].CashSiver);
                            item.SetFirstItemText(MoneyHelper.FormatRelativelyWithoutUnit(temp));
                            break;
                        case (int)Enums.PACKAGE_CASH_TYPE.GOLD:
                            item.ShowFirstItem(true);
                            item.SetFirstItemGoldOrSilver(true);
                            temp = Convert.ToInt64(packages[i].CashGold);
                            item.SetFirstItemText(MoneyHelper.FormatRelativelyWithoutUnit(temp));
                            break;
                        case (int)Enums.PACKAGE_CASH_TYPE.BOTH:
                            item.ShowFirstItem(true);
                            item.SetFirstItemGoldOrSilver(true);
                            temp = Convert.ToInt64(packages[i].CashGold);
                            item.SetFirstItemText(MoneyHelper.FormatRelativelyWithoutUnit(temp));

                            item.ShowSecondItem(true);
                            item.SetSecondItemGoldOrSilver(false);
                            temp = Convert.ToInt64(packages[i].CashSiver);
                            item.SetSecondItemText(MoneyHelper.FormatRelativelyWithoutUnit(temp));
                            break;
                    }
                    if (!String.IsNullOrEmpty(packages[i].Bonus))
                    {
                        item.SetBonus(packages[i].TypeBonus, packages[i].Bonus);
                    }
                    // Tapping a card opens the entry panel, which copies this row's TypeCoin and
                    // ProviderID for the purchase request.
                    UIEventListener.Get(item.gameObject).onClick += OpenNapTheContainer;

                    list.Add(item);
                }
                // Caching under the provider id means later visits take the reactivation path
                // above instead of spawning again.
                providerCardDict.Add(providerID, list);
                ShowLoadingProcess(false);
            }
            CardListScrollView.ResetPosition();
            yield return null;
            end.OnEnd(this);
        }
        #endregion
        #endregion

        /// <summary>
        /// On regaining focus the silver box is recomputed from the gold box; zero or a negative
        /// gold amount is reset to 1, so with a rate of 100, 7 gold shows 700.
        /// </summary>
        private void OnApplicationFocus(bool focus)
        {
            if (focus)
            {
                long temp = Convert.ToInt64(InputGold.value);
                if (temp <= 0)
                {
                    InputGold.value = "1";
                    temp = 1;
                    InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(conversionRate);
                }
                else
                {
                    InputSilver.value = MoneyHelper.FormatRelativelyWithoutUnit(temp * conversionRate);
                }
            }
        }

        /// <summary>
        /// Stores the callback that UpdateUserCashAfterBuyCash invokes when the controller reports
        /// updated cash after a purchase.
        /// </summary>
        public void SetCallBackAfterBuyCash(TweenCallback callback)
        {
            BuyCashCallBack = new TweenCallback(callback);
        }

        public TweenCallback BuyCashCallBack;

        /// <summary>
        /// Unlike most updaters it builds no coroutine and ignores its parameters; it invokes
        /// BuyCashCallBack at once when one is set.
        /// </summary>
        private void UpdateUserCashAfterBuyCash(Dictionary<string, object> param)
        {
            if (BuyCashCallBack != null)
            {
                BuyCashCallBack();
            }
        }


        /// <summary>
        /// Receives billing events from the Android library's Java listener. The Java side calls
        /// these methods by name, so their names and parameter types must match the interface named
        /// in the constructor.
        /// </summary>
        public class BillingEventImpl : AndroidJavaProxy
        {
            PanelIAPScript IAPView = new PanelIAPScript();

            public BillingEventImpl() : base("com.library.billingandroid.BillingEventListener") { }

            /// <summary>
            /// Finds the panel by the name stored in Open, keeps loading visible, and forwards the
            /// signed purchase data, its signature and the chosen currency flag to the controller
            /// as "GoogleCharging".
            /// </summary>
            public void OnPurchaseResult(String signedData, String signature)
            {
                IAPView = GameObject.Find(gameObjectName).GetComponent<PanelIAPScript>();
                IAPView.ShowLoadingProcess(true);

                Dictionary<String, System.Object> param = new Dictionary<String, System.Object>();
                param.Add("signedData", signedData);
                param.Add("signature", signature);
                param.Add("cashType", IAPView.billingCashType);

                IAPView.Controller.OnHandleEvent("GoogleCharging", param);
            }

            /// <summary>
            /// A billing error only hides the loading overlay on the panel; no message is shown and
            /// nothing is sent to the controller.
            /// </summary>
            public void OnError(string error)
            {
                IAPView = GameObject.Find(gameObjectName).GetComponent<PanelIAPScript>();
                IAPView.ShowLoadingProcess(false);
            }

            public void OnDebug(string log)
            {
            }
        }
    }
}
