/*
 * Gives buttons a press-and-release scale effect and sets up the shared inbox panel.
 * EffectInitialize builds the inbox from a prefab once in Start, hands it the badge sprites and
 * the spam cover, and wires five buttons to open it. The open handlers rebuild the panel if it has
 * been destroyed; otherwise they just show it. A static Instance, set in Awake, lets other code
 * read the unread count and flash the spam cover, whose coroutine restarts on each call.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using View;

/// <summary>
/// NGUI sends OnPress true on press and false on release. The button shrinks to 90% in 0.1s and
/// grows back to full size in 0.15s. Z stays at 1, so only the 2D size changes.
/// </summary>
public class EffectButtonClick : MonoBehaviour 
{
    void OnPress(bool ispress)
    {
        if (ispress)
        {
            transform.DOScale(new Vector3(0.9f, 0.9f,1f),0.1f);
        }
        else
        {
            transform.DOScale(Vector3.one, 0.15f);
        }
    }
}
public class EffectInitialize : MonoBehaviour
{
    public static EffectInitialize Instance;
    public UIButton btn_Inbox;
    public UIButton btn_inboxLobby;
    public UIButton btn_inboxProfile;
    public UIButton btn_inboxEvent;
    public UIButton btn_InboxFooter;
    public GameObject panel_Inbox;
    public GameObject inbox;
    public UISprite spr_numhot;
    public UISprite spr_numhotLobby;
    public UISprite spr_numhotFooter;
    public GameObject bgHideSpam;
    /// <summary>
    /// Handle of the running ShowBgHideSpam coroutine, kept so that a new call can stop it first.
    /// </summary>
    IEnumerator Thread;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        UIEventListener.Get(btn_Inbox.gameObject).onClick += CreateInbox;
        UIEventListener.Get(btn_inboxLobby.gameObject).onClick += CreateInbox;
        UIEventListener.Get(btn_inboxProfile.gameObject).onClick += CreateInboxProfile;
        UIEventListener.Get(btn_inboxEvent.gameObject).onClick += CreateInbox;
        UIEventListener.Get(btn_InboxFooter.gameObject).onClick += CreateInbox;
        // The inbox is created up front, so its badge references are in place before any button is
        // clicked.
        inbox = (GameObject)Instantiate(panel_Inbox, Vector3.zero, Quaternion.identity);
        inbox.transform.parent = transform;
        inbox.transform.localPosition = Vector3.zero;
        inbox.transform.localScale = Vector3.one;
        var tranbg = inbox.transform.FindChild("background");

        // Zero offsets on all sides stretch the background to this object's bounds. The anchors
        // are refreshed at once, then the back button's anchors, since the button is anchored to
        // the background.
        tranbg.GetComponent<UISprite>().SetAnchor(this.transform.gameObject, 0, 0, 0, 0);
        tranbg.GetComponent<UISprite>().UpdateAnchors();
        tranbg.transform.FindChild("btn_back").GetComponent<UISprite>().UpdateAnchors();
        // Same FeatureEffect call as the open path, with target (0, 640, 0) and a 0.001 duration.
        // It has no callback, so the inbox is not opened here.
        Model.Helper.DialogHelper.FeatureEffect(tranbg.gameObject, new Vector3(0, 640f, 0), null, 0.001f);
        InboxViewScript temp = inbox.GetComponent<InboxViewScript>();
        temp.spr_inboxHot = spr_numhot;
        temp.spr_numhotLobby = spr_numhotLobby;
        temp.spr_numhotFooter = spr_numhotFooter;
        temp.Bg_HideSpam = bgHideSpam;
        // Width over height equals 1.3333334f on a 4:3 screen, e.g. 1024/768. Only then is the
        // footer badge moved to (33, 13) and narrowed to 35.
        if (((float)((decimal)Screen.width / ((decimal)Screen.height / 1m))) == 1.3333334f)
        {
            spr_numhotFooter.transform.localPosition = new Vector3(33,13f,0);
            spr_numhotFooter.GetComponent<UISprite>().width =35;
        }
    }

    public void CreateInbox(GameObject sender)
    {
        Model.Helper.SettingHelper.Sound.PlaySound(Model.Helper.SettingHelper.Sound.SoundId.ButtonClick);
        // Unity reports a destroyed GameObject as null. In that case the panel is rebuilt and
        // opened from the FeatureEffect callback; otherwise the existing panel is made visible and
        // opened at once.
        if (inbox == null)
        {
            Debug.LogError("CreateInbox");
            inbox = (GameObject)Instantiate(panel_Inbox, Vector3.zero, Quaternion.identity);
            inbox.transform.parent = transform;
            inbox.transform.localPosition = Vector3.zero;
            inbox.transform.localScale = Vector3.one;
            inbox.transform.FindChild("background").GetComponent<UISprite>().SetAnchor(this.transform.gameObject, 0, 0, 0, 0);
            inbox.transform.FindChild("background").GetComponent<UISprite>().UpdateAnchors();
            inbox.transform.FindChild("background").transform.FindChild("btn_back").GetComponent<UISprite>().UpdateAnchors();
            Model.Helper.DialogHelper.FeatureEffect(inbox.transform.FindChild("background").gameObject, new Vector3(0, 640f, 0), delegate
            {
                inbox.GetComponent<UIPanel>().alpha = 1f;
                inbox.GetComponent<InboxViewScript>().OpenInbox();
            }, 0.001f);
            inbox.GetComponent<InboxViewScript>().Bg_HideSpam = bgHideSpam;
        }
        else
        {
            inbox.GetComponent<UIPanel>().alpha = 1f;
            inbox.GetComponent<InboxViewScript>().OpenInbox();
        }
    }

    public void CreateInboxProfile(GameObject sender)
    {
        // The profile is closed before the inbox opens. Unlike CreateInbox, no click sound is
        // played.
        ProfileViewScript.Instance.CloseProfile();

        if (inbox == null)
        {
            inbox = (GameObject)Instantiate(panel_Inbox, Vector3.zero, Quaternion.identity);
            inbox.transform.parent = transform;
            inbox.transform.localPosition = Vector3.zero;
            inbox.transform.localScale = Vector3.one;
            inbox.transform.FindChild("background").GetComponent<UISprite>().SetAnchor(this.transform.gameObject, 0, 0, 0, 0);
            inbox.transform.FindChild("background").GetComponent<UISprite>().UpdateAnchors();
            inbox.transform.FindChild("background").transform.FindChild("btn_back").GetComponent<UISprite>().UpdateAnchors();
            Model.Helper.DialogHelper.FeatureEffect(inbox.transform.FindChild("background").gameObject, new Vector3(0, 640f, 0), delegate
            {
                inbox.GetComponent<UIPanel>().alpha = 1f;
                inbox.GetComponent<InboxViewScript>().OpenInbox();
            }, 0.001f);
            inbox.GetComponent<InboxViewScript>().Bg_HideSpam = bgHideSpam;
        }
        else
        {
            inbox.GetComponent<UIPanel>().alpha = 1f;
            inbox.GetComponent<InboxViewScript>().OpenInbox();
        }
       
    }
    /// <summary>
    /// Lấy về số thông báo mới inbox
    /// </summary>
    /// <returns></returns>
    public int GetNumhot()
    {
        // Returns -1 when the badge is hidden. Otherwise the label text is parsed, and int.Parse
        // throws on text that is not an integer. Negative counts come back as 0.
        int numhot = -1;
        if (spr_numhot.gameObject.activeInHierarchy)
        {
            numhot = int.Parse(spr_numhot.GetComponentInChildren<UILabel>().text);
            if (numhot < 0)
                numhot = 0;
        }
        return numhot;
    }

    public void CallShowBgHideSpam()
    {
        // Stopping the previous run before starting a new one means repeated calls keep the cover
        // up for 0.35s from the latest call. An older run cannot hide it early.
        if (Thread != null)
        {
            StopCoroutine(Thread);
        }

        Thread = ShowBgHideSpam();

        StartCoroutine(Thread);
    }

    public IEnumerator ShowBgHideSpam()
    {
        bgHideSpam.SetActive(true);
        yield return new WaitForSeconds(0.35f);
        bgHideSpam.SetActive(false);
    }
}
public class EffectScaleButton : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Same press feedback as EffectButtonClick, but shrinking to 80%.
    /// </summary>
    void OnPress(bool ispress)
    {
        if (ispress)
        {
            transform.DOScale(new Vector3(0.8f, 0.8f, 1f), 0.1f);
        }
        else
        {
            transform.DOScale(Vector3.one, 0.15f);
        }
    }
}
