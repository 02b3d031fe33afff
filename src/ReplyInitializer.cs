/*
 * Keeps one reply dialog and opens it in either reply or new-mail mode, and briefly shows a
 * blocking background. Awake publishes the component through the static Instance, which
 * ReplyInboxView uses to reach it. The first open instantiates obj_Reply under this object and
 * stores it in reply, and later opens reuse that object. CallShowBgHideSpam restarts one coroutine
 * that shows Bg_HideSpam for a given time, so repeated calls extend the cover rather than overlap.
 */
using UnityEngine;
using System.Collections;
using Model.Helper;
using View;

public class ReplyInitializer : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so callers that run before this object wakes would see null.
    /// </summary>
    public static ReplyInitializer Instance;

    public GameObject obj_Reply;
    public GameObject reply;
    public GameObject Bg_HideSpam;
    /// <summary>
    /// Holds the running ShowBgHideSpam coroutine so the next call can stop it before starting a
    /// new one.
    /// </summary>
    IEnumerator Thread;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region Reply
    public void CallOpenReplyInbox(string username, string fullname, bool inbox = false)
    {
        SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
        // Null only before the first open; after instantiation the cached dialog is just reopened.
        if (reply != null)
        {
            reply.GetComponent<ReplyInboxView>().OpenReply(username, fullname, inbox);
        }
        else
        {
            reply = (GameObject)Instantiate(obj_Reply, Vector3.zero, Quaternion.identity);
            // Parenting and then resetting local position and scale places the dialog at this
            // object's origin at natural size.
            reply.transform.parent = transform;
            reply.transform.localPosition = Vector3.zero;
            reply.transform.localScale = Vector3.one;

            // With all anchor offsets at 0, the child named bg_hide is stretched to fill this
            // object; UpdateAnchors applies that immediately.
            reply.transform.FindChild("bg_hide").GetComponent<UISprite>().SetAnchor(transform.gameObject, 0, 0, 0, 0);
            reply.transform.FindChild("bg_hide").GetComponent<UISprite>().UpdateAnchors();
            reply.GetComponent<ReplyInboxView>().OpenReply(username, fullname, inbox);
        }
    }
    #endregion

    #region Send mail

    public void CallOpenCreateInbox()
    {
        if (reply != null)
        {
            reply.GetComponent<ReplyInboxView>().OpenCreateMail();
        }
        else
        {
            reply = (GameObject)Instantiate(obj_Reply, Vector3.zero, Quaternion.identity);
            reply.transform.parent = transform;
            reply.transform.localPosition = Vector3.zero;
            reply.transform.localScale = Vector3.one;

            reply.transform.FindChild("bg_hide").GetComponent<UISprite>().SetAnchor(transform.gameObject, 0, 0, 0, 0);
            reply.transform.FindChild("bg_hide").GetComponent<UISprite>().UpdateAnchors();

            // Also anchors the object held in ReplyInboxView.bg_hide, which is the field the
            // picker toggles, not necessarily the child found by name above.
            reply.GetComponent<ReplyInboxView>().bg_hide.GetComponent<UISprite>().SetAnchor(transform.gameObject, 0, 0, 0, 0);
            reply.GetComponent<ReplyInboxView>().bg_hide.GetComponent<UISprite>().UpdateAnchors();
            
            reply.GetComponent<ReplyInboxView>().OpenCreateMail();
        }
    }
    #endregion

    public void CallShowBgHideSpam(float time=0.2f)
    {
        // Stopping the earlier run keeps it from hiding Bg_HideSpam early: a call at 0 s with 0.35
        // and another at 0.2 s with 0.2 hide it at 0.4 s, not 0.35 s.
        if (Thread != null)
        {
            StopCoroutine(Thread);
        }
        Thread = ShowBgHideSpam(time);
        StartCoroutine(Thread);
    }

    public IEnumerator ShowBgHideSpam(float time)
    {
        Bg_HideSpam.SetActive(true);
        yield return new WaitForSeconds(time);
        Bg_HideSpam.SetActive(false);
    }
}
