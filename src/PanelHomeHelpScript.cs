using UnityEngine;
using DG.Tweening;
using Model.Helper;

/// <summary>
/// Drives a slide-in help panel with two tabs, introduction and contact, whose contact buttons
/// start a Viber call, a phone call or an email through a plugin component on the same object.
/// </summary>
public class PanelHomeHelpScript : MonoBehaviour {

	public enum HomeHelpState
	{
		INTRODUCE,
		CONTACT
	}

	/// <summary>
	/// Seconds for the panel to slide between its hidden offset and the origin in Open and Close.
	/// </summary>
	private const float MOVE_DURATION = 0.25f;
	private const float ALPHA_DURATION = 0.25f;

	public GameObject ContentIntroduce,ContentContact;
	public UISprite BtnIntro,BtnContact;
	public GameObject BtnViber,BtnCall,BtnMail;
	/// <summary>
	/// Starts at the enum default INTRODUCE, so the first Open's ChangeState(INTRODUCE) changes
	/// nothing and the intro tab keeps whatever content and button alpha the scene set up.
	/// </summary>
	HomeHelpState curState;

	public GameObject MoveContent;
	public UITexture BackGround;
	public GameObject BlockInput;
	[HideInInspector]
	public bool IsOpenning;
	/// <summary>
	/// Background height read in Start; the panel is parked this far up on the y axis while hidden.
	/// </summary>
	private int bgH = 0;
	private UIWidget thisWidget;
	private ViberEmailAndroid viberPlugin;

	void Awake()
	{
		thisWidget = MoveContent.GetComponent<UIWidget>();
		viberPlugin = GetComponent<ViberEmailAndroid>();
	}

	// Use this for initialization
	void Start () {
		bgH = BackGround.height;
		// Hides the panel before any Open by placing it one background height above its shown
		// position.
		MoveContent.transform.localPosition = new Vector3(0, bgH, 0);
		UIEventListener.Get(BtnIntro.gameObject).onClick += ChangeToTabIntro;
		UIEventListener.Get(BtnContact.gameObject).onClick += ChangeToTabContact;
		UIEventListener.Get(BtnViber).onClick += CallViber;
		UIEventListener.Get(BtnCall).onClick += CallDirect;
		UIEventListener.Get(BtnMail).onClick += SentEmail;
	}

	void EnterState(HomeHelpState state)
	{
		switch (state) {
		case HomeHelpState.CONTACT:
			ContentContact.SetActive(true);
			DOTween.To(()=> BtnContact.alpha,x=> BtnContact.alpha = x,1f,ALPHA_DURATION);
			break;
		case HomeHelpState.INTRODUCE:
			ContentIntroduce.SetActive(true);
			DOTween.To(()=> BtnIntro.alpha,x=> BtnIntro.alpha = x,1f,ALPHA_DURATION);
			break;
		}
	}

	void ExitState(HomeHelpState state)
	{
		switch (state) {
		case HomeHelpState.CONTACT:
			ContentContact.SetActive(false);
			// The leaving tab's button fades to 1/255 rather than zero, over the same duration as
			// the entering button's fade to 1.
			DOTween.To(()=> BtnContact.alpha,x=> BtnContact.alpha = x,1/255f,ALPHA_DURATION);
			break;
		case HomeHelpState.INTRODUCE:
			ContentIntroduce.SetActive(false);
			DOTween.To(()=> BtnIntro.alpha,x=> BtnIntro.alpha = x,1/255f,ALPHA_DURATION);
			break;
		}
	}

	void ChangeState(HomeHelpState nextState)
	{
		// Selecting the already active tab does nothing here, though the caller has already played
		// the click sound.
		if (curState != nextState) {
			ExitState(curState);
			curState = nextState;
			EnterState(curState);
		}
	}

	void ChangeToTabIntro(GameObject sender)
	{
		SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
		ChangeState(HomeHelpState.INTRODUCE);
	}

	void ChangeToTabContact(GameObject sender)
	{
		SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
		ChangeState(HomeHelpState.CONTACT);
	}

	public void Close()
	{
		SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
		IsOpenning = false;
		Debug.Log("bgh:"+bgH);
		Vector3 tempVector=MoveContent.transform.localPosition;
		// Slides back to the hidden offset; only when the tween completes is the input blocker
		// released and the widget made invisible, so input stays blocked during the slide.
		DOTween.To(()=> MoveContent.transform.localPosition,x=> MoveContent.transform.localPosition = x,new Vector3(0,bgH,0),MOVE_DURATION).OnComplete(()=>{
			BlockInput.SetActive(false);
			thisWidget.alpha = 0f;
		});
	}

	public void Open()
	{
		SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
		IsOpenning = true;
		// Blocks input before the slide starts; Close releases it.
		BlockInput.SetActive(true);
		gameObject.SetActive(true);
		ChangeState(HomeHelpState.INTRODUCE);
		thisWidget.alpha = 1f;
		Vector3 tempVector=MoveContent.transform.localPosition;
		DOTween.To(()=> MoveContent.transform.localPosition,x=> MoveContent.transform.localPosition = x,new Vector3(0,0,0),MOVE_DURATION);
	}

	public void CallViber(GameObject sender){
		SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
		Debug.Log("Callviber");
		// If the app is not installed, its store page is opened instead of placing a call.
		if (viberPlugin.CheckAppInstalled("com.viber.voip")) {
			viberPlugin.CallViber("5550100");
		} else {
			viberPlugin.OpenMarket("com.viber.voip");
		}
	}

	public void CallDirect(GameObject sender){
		SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
		Debug.Log("Calldirect");
		Application.OpenURL("tel://5550199");
	}

	public void SentEmail(GameObject sender){
		SettingHelper.Sound.PlaySound(SettingHelper.Sound.SoundId.ButtonClick);
		Debug.Log("SentEmail");
		// Passes NoEmailApp to the plugin as a callback, which opens a store page.
		viberPlugin.SendEmail("support@helpdesk.example",NoEmailApp);
	}

	void NoEmailApp(){
		viberPlugin.OpenMarket("com.google.android.gm");
	}
}
