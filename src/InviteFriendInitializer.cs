/*
 * Routes share and invite requests to a single FBViewScript that is created on first use. Each
 * public method calls the view directly when it exists. Otherwise it spawns the prefab and waits
 * one frame, and the Instantiate flags choose the action: toShare wins, and otherwise isCoin picks
 * coin or spin invites.
 */
using UnityEngine;
using View;

public class InviteFriendInitializer : MonoBehaviour {

    public static InviteFriendInitializer Instance;

    public UIButton BtnInviteFriendCoin;
    public UIButton BtnInviteFriendCoinLobby;
    public UIButton BtnInviteFriendSpin;

    public GameObject fbViewPrf;
    private FBViewScript fbViewScript;

    void Awake() {
        Instance = this;
        // Both coin buttons route to OpenInviteCoin; spin invites are reached only by calling
        // OpenInviteSpin.
        EventDelegate.Set(BtnInviteFriendCoin.onClick, OpenInviteCoin);
        EventDelegate.Set(BtnInviteFriendCoinLobby.onClick, OpenInviteCoin);
    }

    public void ShareFeed() {
        if (fbViewScript == null) {
            StartCoroutine(Instantiate(true, false));
        }
        else {
            fbViewScript.ShareFeed();
        }
    }

    public void OpenInviteCoin() {
        Debug.LogError("OPEN INVITE COIN");
        if (fbViewScript == null) {
            StartCoroutine(Instantiate(false, true));
        }
        else {
            fbViewScript.InviteFriendsCoin();
        }
    }

    public void OpenInviteSpin() {
        if (fbViewScript == null) {
            StartCoroutine(Instantiate(false, false));
        }
        else {
            fbViewScript.InviteFriendsSpin();
        }
    }

    /// <summary>
    /// isCoin is read only when toShare is false, so ShareFeed passes false for it without effect.
    /// </summary>
    System.Collections.IEnumerator Instantiate(bool toShare, bool isCoin = false) {
        fbViewScript = NGUITools.AddChild(this.gameObject, fbViewPrf).GetComponent<FBViewScript>();
        yield return null;
        if (!toShare) {
            if (isCoin) {
                fbViewScript.InviteFriendsCoin();
            }
            else {
                fbViewScript.InviteFriendsSpin();
            }
        }
        else {
            fbViewScript.ShareFeed();
        }
    }
}
