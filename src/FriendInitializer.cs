/*
 * Creates the friend panel the first time it is opened and reuses it afterward. The first open
 * spawns the panel and a container under ContainerFriendHolder, anchors the container to the
 * viewport, and passes the container's widget and both scroll views to the panel. It then waits
 * one frame before opening the panel. Instance keeps the last awakened object so that other code
 * can call OpenFriend or CallClose.
 */
using UnityEngine;
using System.Collections;
using View;

public class FriendInitializer : MonoBehaviour {
    public static FriendInitializer Instance;
    public UIViewport viewPort;
    public GameObject BtnFriend;
    public GameObject PanelFriendPrf;
    public GameObject ContainerFriendPrf;
    public GameObject ContainerFriendHolder;

    private PanelFriendScript friendScript;
    private bool isOpen = false;

    void Awake() {
        EventDelegate.Set(BtnFriend.GetComponent<UIButton>().onClick, OpenFriend);
        Instance = this;
    }

    public void OpenFriend() {
        if (friendScript == null) {
            StartCoroutine(Instantiate());
        }
        else {
            friendScript.Open();
            isOpen = true;
        }
    }

    IEnumerator Instantiate() {
        friendScript = NGUITools.AddChild(this.gameObject, PanelFriendPrf).GetComponent<PanelFriendScript>();
        ContainerFriendScript cFS = NGUITools.AddChild(ContainerFriendHolder, ContainerFriendPrf).GetComponent<ContainerFriendScript>();
        UIWidget cfsWidget = cFS.GetComponent<UIWidget>();
        cfsWidget.SetAnchor(viewPort.transform);

        friendScript.ViewPort = viewPort;
        friendScript.ContainerFriend = cFS.GetComponent<UIWidget>();
        friendScript.ScrollViewAll = cFS.ScrollAll;
        friendScript.ScrollViewOnline = cFS.ScrollOnline;
        yield return null;
        friendScript.Open();
        isOpen = true;
    }

    public void CallClose() {
        // isOpen is only ever set to true, so once the panel has been opened, every later
        // CallClose is forwarded to it.
        if (isOpen && friendScript != null) {
            friendScript.Close();
        }
    }
}
