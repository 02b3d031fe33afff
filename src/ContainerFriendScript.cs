/*
 * Holds the two scroll views that FriendInitializer hands to the friend panel.
 */
using UnityEngine;

public class ContainerFriendScript : MonoBehaviour {

    public UIScrollView ScrollAll;
    public UIScrollView ScrollOnline;
}
