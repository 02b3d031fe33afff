/*
 * Abstract base for one entry in an event list. It keeps a name, a reached flag and an available
 * flag, hooks the button click to OnClick, and dims the entry or hides its button to reflect those
 * flags. Setting Name refreshes the label and setting Reach reapplies the look, while setting
 * Available changes nothing on screen, so Available has to be set before Reach. Subclasses supply
 * UpdateData and may override ActiveProcess, UpdateReach and ResetView.
 */
using UnityEngine;

public abstract class EventItem : MonoBehaviour {
	string name;
	bool reach;
	bool available;
	
	public UILabel LblName;
	public GameObject ImgNoti;
	public UISprite ImgLoading;
	public UILabel LblNoti;

	[Header("Button")]
	public UIButton Button;


	
	public event EventDelegate.Callback OnClick;
	public event EventDelegate.Callback CallBack;
	
	public string Name{
		get{ 
			return name;
		}
		set{
			name = value;
			UpdateName(name);
		}
	}
	
	public bool Reach{
		get{ 
			return reach;
		}
		set{
			reach = value;
			UpdateReach(reach);
		}
	}

	public bool Available{
		get{ 
			return available;
		}
		set{
			available = value;
		}
	}
	
	void Start () {
		// The delegate held by OnClick at this moment is copied into the button, so handlers added
		// later reach it only through ReSetButtonOnclick.
		EventDelegate.Set(Button.onClick,OnClick);
	}
	
	protected void ReSetButtonOnclick(){
		EventDelegate.Set(Button.onClick,OnClick);
	}

	#region API

	public abstract void UpdateData(int extra);

	public virtual void ActiveProcess(bool active){

	}

	#endregion


	protected void UpdateName(string name){
		this.LblName.text = name;
	}
	
	protected virtual void UpdateReach(bool reach){
		if (available) {
			if (reach) {
				this.GetComponent<UIWidget>().alpha = 1f;
				this.Button.gameObject.SetActive(true);
			} else {
				this.GetComponent<UIWidget>().alpha = 0.4f;
				this.Button.gameObject.SetActive(false);
			}
		} else {
			this.GetComponent<UIWidget>().alpha = 0.4f;
			this.Button.gameObject.SetActive(false);
		}
	}

	public virtual void ResetView(){
		this.ImgNoti.SetActive (false);
	}

	protected void RunCallback(){
		if(CallBack != null){
			CallBack ();
		}
	}

	public void ActiveRequesting (bool requesting, bool activeButton)
	{
		// While requesting, activeButton is ignored and the button stays hidden; it takes effect
		// only when requesting ends.
		if (requesting) {
			this.GetComponent<UIWidget>().alpha = 0.4f;
			ImgLoading.alpha = 1f;
			this.Button.gameObject.SetActive (false);
		} else {
			this.GetComponent<UIWidget>().alpha = 1f;
			ImgLoading.alpha = 0f;
			this.Button.gameObject.SetActive (activeButton);
		}
	}
}
