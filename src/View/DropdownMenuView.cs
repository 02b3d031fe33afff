/*
 * Drives the lobby dropdown menu. The activation button scales the dropdown open, and each menu
 * item closes it and can slide a follow-up panel, settings or help, down into place. Logout asks
 * for confirmation, then sends a logout event through the controller and clears the stored user
 * info. After a short delay, a coroutine closes the main game and loads the home scene. Instance
 * is set in Awake so other views can reach this one.
 */
using UnityEngine;
using System.Collections;
using Controller;
using static Model.Helper.ClientHelper;
using Model.Object;
using Model.Helper;
using System.Collections.Generic;
using DG.Tweening;

namespace View{
public class DropdownMenuView : ViewScript {
	
	public static DropdownMenuView Instance;
	public GameObject BtnActiveMenu;
	public GameObject DropdownObject;
	public UIWidget MenuContainer;
	public UIWidget SettingContainer;
	public UIWidget HelpContainer;
	private IEnumerator ienu;
	private IEnumeratorS ienus;
	/// <summary>
	/// Off-screen start position for panels that slide in after the menu closes.
	/// </summary>
	private Vector3 startFloatPos = new Vector3(0, 700, 0);
	private float MOVE_DURATION = 0.3f;
	
	
	void Awake(){

		Instance = this;
		Controller = new DropdownMenuController();
		Controller.StartController (this);
		UIEventListener.Get (BtnActiveMenu).onClick += BtnActiveMenuClick;
	}

	public void BtnActiveMenuClick(GameObject sender){
		// The dropdown starts with zero y and z scale so the popup effect grows it to Vector3.one,
		// making it unfold from a flat strip.
		this.DropdownObject.transform.localScale = new Vector3 (1f, 0f, 0);		
		this.MenuContainer.alpha = 1;
		DialogHelper.PopupEffect(this.DropdownObject.gameObject, Vector3.one, false, null, 0.3f);
	}	
	
	public void Close_DropdownMenu(UIWidget nextAppear){
		DialogHelper.PopupEffect(DropdownObject.gameObject, Vector3.zero, true, null, 0.3f);
		this.MenuContainer.alpha = 0;

		// A null nextAppear, as used by logout, only closes the menu.
		if(nextAppear != null){
			// The panel is placed 700 units up and tweened to y 0 over MOVE_DURATION. The settings
			// and help panels then get their own setup calls.
			nextAppear.transform.localPosition = startFloatPos;
			nextAppear.alpha = 1;
			nextAppear.transform.DOLocalMoveY(Vector3.zero.y, MOVE_DURATION);
			if(nextAppear == SettingContainer){
				SettingView.Instance.Modify_ButtonContainer();
			}else if(nextAppear == HelpContainer){
				HelpView.Instance.OpenScene();
			}
		}
		
	}
	
	void Start () {
		this.MenuContainer.alpha = 0;
	}
	
	public void Open_DropdownInLobby(){
		BtnActiveMenuClick(BtnActiveMenu);
	}

	public void SettingItemClick(){
		Close_DropdownMenu(SettingContainer);
	}
	
	public void HelpItemClick(){
		Close_DropdownMenu(HelpContainer);
	}
	
	public void LogoutItemClick(){		
		Close_DropdownMenu(null);
		Debug.LogError ("TRY LOGOUT");
		PopupViewScript.GetInstance().ShowFullPopup
			(LangHelper.GetText("lobby_logoutpopup"),
			 OKButtonClick, null, "ok_default", "cancel_default");
	}
	
	public IEnumerator LogoutClick(){
		// The 0.3 second wait equals the duration of the dropdown's close effect.
		yield return new WaitForSeconds(0.3f);
		EffectMain_LobbyViewScript.Instance.CloseMainGame();
		StartCoroutine(EffectLoadSceneViewScript.Instance.OpenEffect());
		LobbyViewScript.Instance.is_ready_to_load = true;
		StartCoroutine(LobbyViewScript.Instance.EffectAndLoadScreen("HomeScene"));
	}
	
	public void OKButtonClick(){
		//logout from server
		Dictionary<string, System.Object> sender_obj = new Dictionary<string, System.Object>();
		// The logout request goes to the server through the controller before any local state is
		// cleared.
		Controller.OnHandleEvent("LGI1Logout_Request", sender_obj);
		UserInfo.FROMLOGIN = true;

		StartCoroutine (LogoutClick ());
				
		if(FacebookHelper.Instance.IsInitialized && FacebookHelper.Instance.IsLoggedIn){
			FacebookHelper.Instance.LogoutFB();
		}
		
		UserInfo.ClearUserInfo();
		
		// For these two login types the stored user name is blanked as well.
		if(UserInfo.LOGIN_TYPE == UserInfo.LoginType.FACEBOOK ||
		   UserInfo.LOGIN_TYPE == UserInfo.LoginType.TRYAL){
			UserInfo.UNAME = string.Empty;
		}
	}
}
}
