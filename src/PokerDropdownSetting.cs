/*
 * Drives a settings dropdown that toggles background music and sound effects. Awake wires the menu
 * button, the two setting items and a backdrop object to click handlers. Opening first syncs both
 * item sprites from the shared SettingHelper.Sound flags, then shows the backdrop and pops the
 * dropdown in. Each toggle writes the flipped flag back through the matching *_Effect method and
 * then closes the menu. Closing hides the backdrop and fades the dropdown out only once the
 * pop-out effect finishes.
 */
using UnityEngine;

public class PokerDropdownSetting : MonoBehaviour {
    public static PokerDropdownSetting Instance;

    public UIWidget MenuContainer;
    public GameObject BtnActiveMenu;
    public GameObject DropdownObject;

    [Header("Setting Sprite")]
    public GameObject spMusic_off;
    public GameObject spSound_on;
    public GameObject spSound_off;
    public GameObject BG_Hide;
    
	public GameObject spr_music;
	public GameObject spr_Sound;

    void Awake()
    {
        // Static handle that other scripts use to call Open_DropdownInLobby or Close_DropdownMenu;
        // whichever instance wakes last is the one stored.
        Instance = this;
        UIEventListener.Get(BtnActiveMenu).onClick += BtnActiveMenuClick;

        UIEventListener.Get(spr_music).onClick += MusicItemClick;
		UIEventListener.Get(spr_Sound).onClick += SoundtemClick;

        // Clicking the backdrop closes the menu through Close, the same path the item handlers
        // take.
        UIEventListener.Get(BG_Hide).onClick += Close;

    }

	void Start () {
	
	}

	void Update () {
	
	}

    public void BtnActiveMenuClick(GameObject sender)
    {
        Model.Helper.SettingHelper.Sound.PlaySound(Model.Helper.SettingHelper.Sound.SoundId.ButtonClick);
        ReloadSettingOption();
        BG_Hide.SetActive(true);
        DropdownObject.GetComponent<UISprite>().alpha = 1f;
        Model.Helper.DialogHelper.PopupEffect(DropdownObject.gameObject, Vector3.one, false);
    }

    private void Close(GameObject sender)
    {
        Close_DropdownMenu();
    }

    public void Close_DropdownMenu()
    {
        Model.Helper.SettingHelper.Sound.PlaySound(Model.Helper.SettingHelper.Sound.SoundId.ButtonClick);
        // The backdrop and alpha are reset only in the pop-out callback, so the backdrop stays
        // active until the shrink to zero scale has finished.
        Model.Helper.DialogHelper.PopupEffect(DropdownObject.gameObject, Vector3.zero, true, delegate ()
        {
            BG_Hide.SetActive(false);
            DropdownObject.GetComponent<UISprite>().alpha = 0f;
        });

    }

    public void Open_DropdownInLobby()
    {
        BtnActiveMenuClick(BtnActiveMenu);
    }

    public void ReloadSettingOption()
    {
        MusicSprite_Effect(Model.Helper.SettingHelper.Sound.ENABLE_BGSOUND);
        SoundSprite_Effect(Model.Helper.SettingHelper.Sound.ENABLE);
    }

    public void MusicItemClick(GameObject sender)
    {
        MusicSprite_Effect(!Model.Helper.SettingHelper.Sound.ENABLE_BGSOUND);
        Close_DropdownMenu();
    }

    /// <summary>
    /// Both stores the shared flag and swaps the sprite, so ReloadSettingOption writes back the
    /// current value while the click handler passes its negation; e.g. with music on, a click
    /// passes false, which stores false and shows music-off.
    /// </summary>
    public void MusicSprite_Effect(bool status)
    {
        if (status)
        {
            Model.Helper.SettingHelper.Sound.ENABLE_BGSOUND = true;
            spr_music.GetComponent<UISprite>().spriteName = "music-on";
        }
        else
        {
            Model.Helper.SettingHelper.Sound.ENABLE_BGSOUND = false;
            spr_music.GetComponent<UISprite>().spriteName = "music-off";
        }
    }

    public void SoundtemClick(GameObject sender)
    {
        SoundSprite_Effect(!Model.Helper.SettingHelper.Sound.ENABLE);
        Close_DropdownMenu();
    }

    public void SoundSprite_Effect(bool status)
    {
        if (status)
        {
            Model.Helper.SettingHelper.Sound.ENABLE = true;
            spr_Sound.GetComponent<UISprite>().spriteName = "Sound-on";
        }
        else
        {
            Model.Helper.SettingHelper.Sound.ENABLE = false;
            spr_Sound.GetComponent<UISprite>().spriteName = "Sound-off";
        }
    }

}
