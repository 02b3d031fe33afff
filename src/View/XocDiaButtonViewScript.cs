/*
 * Drives the in-game button bar of the table. Start attaches click handlers to every configured
 * button, and most handlers forward the click to BettingViewScript. Public setters let other code
 * show, hide, highlight or grey out betting levels, action buttons, buy-slot buttons and master
 * controls. A pop-up menu holds stand-up, leave, sound and help entries: OpenMenu toggles it,
 * CloseButtonClick closes it after any entry is used, and is_menu_open tracks both. Sound state is
 * read from SettingHelper at Start and written back on each toggle.
 */
using UnityEngine;
using Model;
using Model.Object;
using Model.Helper;
using Controller;
using DG.Tweening;

namespace View
{
    public class XocDiaButtonViewScript : ViewScript
    {
        public static XocDiaButtonViewScript Instance;
        /// <summary>
        /// Read once in Start, so a BettingViewScript created later is not seen here;
        /// BettingLevelClick returns early when this is null.
        /// </summary>
        BettingViewScript BettingViewInstance;

        public GameObject MenuButton;
        public GameObject HelpButton;
        public GameObject SoundButton;
        public GameObject StandupButton;
        public GameObject LeaveTableButton;
        public GameObject ChangeTableButton;
        public GameObject CloseMenuButton;
        public GameObject ChatButton;
        public GameObject IAPHeaderButton;

        public UISprite SoundIcon;

        [Header("Object Góc nhìn Master / Góc nhìn player")]
        public GameObject MasterViewObject;
        [Header("Object Góc nhìn Master / Góc nhìn player")]
        public GameObject PlayerViewObject;
        /// <summary>
        /// Position in this array is the level index passed to BetLevelClicked and used by
        /// SetCurrentBettingLevel.
        /// </summary>
        public GameObject[] BettingLevel;

        [Header("Buttons Dung trong GamePlayer (Ban Cua, Can Het, x2...)")]
        public GameObject[] ActionButton;
        /// <summary>
        /// Position in this array is the slot index passed to BtnBuySlotClicked and used by
        /// ShowBuySlotButtons.
        /// </summary>
        public GameObject[] BuySlotButtons;

        [Header("Master Buttons")]
        public GameObject BtnRegisterMaster;
        public GameObject BtnAutoShake;

        [Header("Help InGame")]
        public UIWidget HelpContainer;
        public GameObject CloseHelpButton;

        /// <summary>
        /// True while the pop-up menu is shown; flipped by OpenMenu and forced false by
        /// CloseButtonClick.
        /// </summary>
        bool is_menu_open = false;

        /// <summary>
        /// The leave button's original place, saved at Start so OpenMenu can restore it after
        /// moving the button into the stand-up slot.
        /// </summary>
        Vector3 leave_button_position;

        /// <summary>
        /// Menu background heights: the full size with the stand-up entry, the cropped size without
        /// it.
        /// </summary>
        int menu_full_size = 260;
        int menu_crop_size = 200;

        string sound_icon_on = "on";
        string sound_icon_off = "off";

        bool sound_is_on = true;

        /// <summary>
        /// Set at the end of Start, after every handler is attached and the sound state is read.
        /// </summary>
        [HideInInspector]
        public bool is_started = false;
        /// <summary>
        /// Border sprite names for unselected and selected betting levels.
        /// </summary>
        readonly string UnSelectedSpriteName = "chip_button_bg";
        readonly string SelectedSpriteName = "chip_button_selected";

        void Awake()
        {
            Instance = this;
        }
        void Start()
        {
            BettingViewInstance = BettingViewScript.Instance;

            UIEventListener.Get(MenuButton).onClick += MenuButtonClick;
            UIEventListener.Get(CloseMenuButton).onClick += CloseButtonClick;
            UIEventListener.Get(StandupButton).onClick += StandupButtonClick;
            UIEventListener.Get(LeaveTableButton).onClick += LeaveButtonClick;

            for (int i = 0; i < BettingLevel.Length; i++)
            {
                UIEventListener.Get(BettingLevel[i]).onClick += BettingLevelClick;
            }

            for (int i = 0; i < ActionButton.Length; i++)
            {
                UIEventListener.Get(ActionButton[i]).onClick += ActionButtonClick;
            }

            for (int i = 0; i < BuySlotButtons.Length; i++)
            {
                UIEventListener.Get(BuySlotButtons[i]).onClick += BuySlotButtonsClick;
            }

            UIEventListener.Get(BtnRegisterMaster).onClick += BtnRegisterMasterClick;
            UIEventListener.Get(BtnAutoShake).onClick += BtnAutoShakeClick;

            UIEventListener.Get(SoundButton).onClick += SoundButtonClick;
            UIEventListener.Get(HelpButton).onClick += HelpButtonClick;
            UIEventListener.Get(CloseHelpButton).onClick += CloseHelpButtonClick;

            leave_button_position = LeaveTableButton.transform.localPosition;

            // Sound counts as on if either the effects flag or the background flag is on; the
            // first toggle then sets both flags to the same value.
            sound_is_on = SettingHelper.Sound.ENABLE || SettingHelper.Sound.ENABLE_BGSOUND;
            SoundIcon.spriteName = sound_is_on ? sound_icon_on : sound_icon_off;
            is_started = true;
        }
        void Update()
        {

        }

        /// <summary>
        /// Each call flips the menu state. From closed, the menu icon fades to opaque over 0.3
        /// seconds and the close button appears; from open, both become transparent. When stand-up
        /// is not allowed, the stand-up entry is hidden, the leave button takes its place, and the
        /// background shrinks from 260 to 200.
        /// </summary>
        public void OpenMenu(bool is_enable_standup_option)
        {
            StandupButton.SetActive(is_enable_standup_option);
            LeaveTableButton.transform.localPosition = is_enable_standup_option ? leave_button_position : StandupButton.transform.localPosition;
            StandupButton.transform.parent.GetComponent<UISprite>().height = is_enable_standup_option ? menu_full_size : menu_crop_size;

            UISprite Icon = MenuButton.transform.GetChild(0).GetComponent<UISprite>();
            if (Icon != null)
            {
                TweenAlpha.Begin(Icon.gameObject, 0.3f, is_menu_open ? 0 : 1);
            }
            CloseMenuButton.GetComponent<UIWidget>().alpha = is_menu_open ? 0 : 1;

            is_menu_open = !is_menu_open;
        }

        /// <summary>
        /// Indexes outside the array and levels without a child UILabel are ignored; the value is
        /// formatted by MoneyHelper before display.
        /// </summary>
        public void SetBettingLevelInfo(int index, long value)
        {
            if (index < 0 || BettingLevel.Length <= index)
            {
                return;
            }

            UILabel level_label = BettingLevel[index].GetComponentInChildren<UILabel>();
            if (level_label == null)
            {
                return;
            }
            level_label.text = MoneyHelper.FormatRelativelyWithoutUnitForCenter(value);
        }

        /// <summary>
        /// The first child of each level holds its border sprite. Only the level at index gets the
        /// selected sprite, so an index outside the array deselects every level.
        /// </summary>
        public void SetCurrentBettingLevel(int index)
        {
            for (int i = 0; i < BettingLevel.Length; i++)
            {
                UISprite border = BettingLevel[i].transform.GetChild(0).GetComponent<UISprite>();
                if (border != null)
                {
                    border.spriteName = i == index ? SelectedSpriteName : UnSelectedSpriteName;
                }
            }
        }

        /// <summary>
        /// slot_index must be a valid position in BuySlotButtons.
        /// </summary>
        public void ShowBuySlotButtons(int slot_index, bool is_show)
        {
            BuySlotButtons[slot_index].SetActive(is_show);
        }

        public void HideAllBuySlotButtons()
        {
            for (int i = 0; i < BuySlotButtons.Length; i++)
            {
                BuySlotButtons[i].SetActive(false);
            }
        }

        public void ShowRegisterMasterButton(bool is_show)
        {
            BtnRegisterMaster.SetActive(is_show);
        }

        public void ShowButtonAutoShake(bool is_show)
        {
            BtnAutoShake.SetActive(is_show);
        }

        /// <summary>
        /// After this call exactly one of the master and player view objects is active.
        /// </summary>
        public void ShowMasterOrPlayerView(bool is_master_view)
        {
            MasterViewObject.SetActive(is_master_view);
            PlayerViewObject.SetActive(!is_master_view);
        }

        /// <summary>
        /// State 0 shows the button white and clickable, 1 shows it gray with its collider off, and
        /// 2 hides its GameObject; other values change nothing. An index at or past the array
        /// length returns without change.
        /// </summary>
        public void SetActionButtonState(int button_index, int state)
        {
            if (ActionButton.Length <= button_index)
            {
                return;
            }

            UISprite SpriteBg = ActionButton[button_index].GetComponent<UISprite>();
            BoxCollider box_collider = SpriteBg.GetComponent<BoxCollider>();

            if (SpriteBg == null || box_collider == null)
            {
                return;
            }

            switch (state)
            {
                case 0:
                    box_collider.enabled = true;
                    SpriteBg.gameObject.SetActive(true);
                    SpriteBg.color = Color.white;
                    break;
                case 1:
                    box_collider.enabled = false;
                    SpriteBg.gameObject.SetActive(true);
                    SpriteBg.color = Color.gray;
                    break;
                case 2:
                    // Hiding leaves the collider as it was; a later state 0 enables it again.
                    SpriteBg.gameObject.SetActive(false);
                    break;
            }
        }

        /// <summary>
        /// Colour and collider change together, so the chat button looks disabled exactly when it
        /// ignores clicks.
        /// </summary>
        public void SetEnableChatIngameButton(bool is_enable)
        {
            ChatButton.GetComponent<UISprite>().color = is_enable ? Color.white : Color.grey;
            ChatButton.GetComponent<BoxCollider>().enabled = is_enable;
        }

        public void ShowBuyCashIcon(bool is_show)
        {
            IAPHeaderButton.SetActive(is_show);
        }

        #region Cac sukien Onclick
        /// <summary>
        /// Finds the clicked level by reference comparison and passes its array position. Does
        /// nothing if BettingViewScript had no instance at Start.
        /// </summary>
        void BettingLevelClick(GameObject sender)
        {
            if (BettingViewInstance == null)
            {
                return;
            }
            for (int i = 0; i < BettingLevel.Length; i++)
            {
                if (BettingLevel[i] == sender)
                {
                    BettingViewInstance.BetLevelClicked(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Finds the sender's position in ActionButton and calls the matching BettingViewScript
        /// handler; positions beyond 5 do nothing. The outer break ends the search after the first
        /// match.
        /// </summary>
        void ActionButtonClick(GameObject sender)
        {
            for (int i = 0; i < ActionButton.Length; i++)
            {
                if (ActionButton[i] == sender)
                {
                    switch (i)
                    {
                        case 0:
                            BettingViewInstance.BtnCancelBettingClicked(); // Button Ban Cua
                            break;

                        case 1:
                            BettingViewInstance.BtnBettingSameLastGameClicked(); // Button can het
                            break;

                        case 2:
                            BettingViewInstance.BtnBettingDoubleClicked(); // Button x2
                            break;

                        case 3:
                            BettingViewInstance.BtnSellingEvenSlotClicked(); // Button Tiet 4 do / 3 trang
                            break;

                        case 4:
                            BettingViewInstance.BtnSellingOddSlotClicked(); // Button Tiet  4tr / 3 do
                            break;

                        case 5:
                            BettingViewInstance.BtnKeepAllSlotClicked(); // Button giu nguyen 8 o
                            break;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Passes the clicked button's array position as the slot index.
        /// </summary>
        void BuySlotButtonsClick(GameObject sender)
        {
            for (int i = 0; i < BuySlotButtons.Length; i++)
            {
                if (BuySlotButtons[i] == sender)
                {
                    BettingViewInstance.BtnBuySlotClicked(i);
                    break;
                }
            }
        }

		void BtnRegisterMasterClick(GameObject sender) {
			BettingViewInstance.BtnRegisterMasterClicked ();
		}

        void BtnAutoShakeClick(GameObject sender)
        {
			BettingViewInstance.BtnButtonAutoShakeClicked ();
        }


        /// <summary>
        /// Uses BettingViewScript.Instance directly rather than the reference cached in Start.
        /// </summary>
        void MenuButtonClick(GameObject sender)
        {
            BettingViewScript.Instance.MenuButtonClick();
        }

        /// <summary>
        /// Menu entries run their action first, then close the menu through CloseButtonClick.
        /// </summary>
        void StandupButtonClick(GameObject sender)
        {
            BettingViewScript.Instance.BtnStandUpClicked();
            CloseButtonClick(sender);
        }

        void LeaveButtonClick(GameObject sender)
        {
            BettingViewScript.Instance.BtnLeaveTableClicked();
            CloseButtonClick(sender);
        }

        /// <summary>
        /// Flips local state, updates the icon, and writes the same value to both the sound-effect
        /// and background-sound settings before closing the menu.
        /// </summary>
        void SoundButtonClick(GameObject sender)
        {
            sound_is_on = !sound_is_on;
            SoundIcon.spriteName = sound_is_on ? sound_icon_on : sound_icon_off;
            SettingHelper.Sound.ENABLE = sound_is_on;
            SettingHelper.Sound.ENABLE_BGSOUND = sound_is_on;
            CloseButtonClick(sender);
        }

        /// <summary>
        /// Help is shown and hidden only through alpha; CloseHelpButtonClick sets it back to 0.
        /// </summary>
        void HelpButtonClick(GameObject sender)
        {
            HelpContainer.alpha = 1;
            CloseButtonClick(sender);
        }

        void CloseHelpButtonClick(GameObject sender)
        {
            HelpContainer.alpha = 0;
        }

        /// <summary>
        /// Fades the leave button's parent, the container of the menu entries, to transparent over
        /// 0.3 seconds and hides the close button at once. Resetting is_menu_open makes the next
        /// OpenMenu call open the menu.
        /// </summary>
        void CloseButtonClick(GameObject sender)
        {
            Transform MenuItemContainer = LeaveTableButton.transform.parent;
            if (MenuItemContainer != null)
            {
                TweenAlpha.Begin(MenuItemContainer.gameObject, 0.3f, 0);
            }
            CloseMenuButton.GetComponent<UIWidget>().alpha = 0;
            is_menu_open = false;
        }
        #endregion
        /// <summary>
        /// Clears the static Instance so it no longer refers to a destroyed object.
        /// </summary>
        void OnDestroy()
        {
            Instance = null;
        }
    }
}
