using UnityEngine;
using View;

public class InviteFriendIntiliaze : MonoBehaviour {
    public static InviteFriendIntiliaze Instance;
    public InviteFriendPlayGameViewScript panelInvite;
    private GameObject objInvite;
	void Awake () {
        Instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OpenInviteFriend(int pos)
    {
        if (objInvite != null)
        {
            objInvite.GetComponent<InviteFriendPlayGameViewScript>().Open();
        }
        else
        {
            objInvite = Instantiate(panelInvite.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
            objInvite.transform.parent = this.gameObject.transform;
            objInvite.transform.localScale = Vector3.one;
            objInvite.GetComponent<InviteFriendPlayGameViewScript>().spr_Bg.GetComponent<UISprite>().SetAnchor(gameObject, 0, 0, 0, 0);
            objInvite.GetComponent<InviteFriendPlayGameViewScript>().spr_Bg.GetComponent<UISprite>().UpdateAnchors();
            objInvite.GetComponent<InviteFriendPlayGameViewScript>().pos = pos;
            objInvite.GetComponent<InviteFriendPlayGameViewScript>().Open();
        }
        
    }
}
