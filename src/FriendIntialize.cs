/*
 * Opens the friend panel from either of two buttons, creating it from a prefab on first use,
 * wiring scene references into its view script, and reusing it afterwards.
 */
using UnityEngine;
using View;

public class FriendIntialize : MonoBehaviour
{

    public GameObject btn_Friend;
    public GameObject btn_Friend_Lobby;
    public GameObject prf_panelFriend;
    public GameObject Friend;
    public UIViewport ViewPort;
    public UIScrollView ScrolllAllFriend;
    public UIScrollView ScrollFriendOnline;
    public UIDragScrollView DragScroll;
    public GameObject obj_Choice;
    public UISprite bgHide_Choice;
    public UISprite bg_Spam;

    void Start()
    {
        // Both buttons share one handler, so the lobby and main entry points open the same panel
        // instance.
        UIEventListener.Get(btn_Friend).onClick += CallOpenFriend;
        UIEventListener.Get(btn_Friend_Lobby).onClick += CallOpenFriend;
    }

    void Update()
    {

    }

    void CallOpenFriend(GameObject sender)
    {
        Model.Helper.SettingHelper.Sound.PlaySound(Model.Helper.SettingHelper.Sound.SoundId.ButtonClick);
        // After the first open the cached panel is reused; Unity's null check also treats a
        // destroyed panel as null, which sends control to the rebuild branch.
        if (Friend != null)
        {
            Friend.GetComponent<View.FriendViewScript>().OpenFiend();
        }
        else
        {
            Friend = (GameObject)Instantiate(prf_panelFriend, Vector3.zero, Quaternion.identity);
            Friend.transform.parent = transform;
            Friend.transform.localPosition = Vector3.zero;
            Friend.transform.localScale = Vector3.one;
            // The background is anchored to this object with offsets of -10, -10, 10, 10, so it
            // overshoots each edge by 10 units.
            Friend.transform.FindChild("bg").GetComponent<UISprite>().SetAnchor(transform.gameObject, -10, -10, 10, 10);
            Friend.transform.FindChild("bg").GetComponent<UISprite>().UpdateAnchors();
            // Scene references are injected into the view script before OpenFiend so that it can
            // use them as it opens.
            Friend.GetComponent<FriendViewScript>().ViewPort = ViewPort;
            Friend.GetComponent<FriendViewScript>().ScrollFriendAll = ScrolllAllFriend;
            Friend.GetComponent<FriendViewScript>().ScrollFriendOnline = ScrollFriendOnline;
            Friend.GetComponent<FriendViewScript>().obj_ChoiceOn_Of = obj_Choice;
            Friend.GetComponent<FriendViewScript>().bgHide_Choice = bgHide_Choice;
            Friend.GetComponent<FriendViewScript>().bg_Spam = bg_Spam;
            Friend.GetComponent<FriendViewScript>().DragScroll = DragScroll;

            Friend.GetComponent<FriendViewScript>().OpenFiend();
        }


    }
}
