/*
 * Runs an on-screen keyboard built from UIWidget buttons. Start measures the screenDetect widget,
 * creates a hidden marker at the screen's bottom edge, spawns the letter layout and sizes the
 * special keys. Active_VirtualKeyboard slides the keyboard up with DOTween and lifts the focused
 * input's container if the keyboard would cover it. While onDone is false, Update watches clicks
 * to move or drop focus. Input_LoseFocus restores the letter layout and slides everything back.
 * Switch_Keyboard destroys every row's buttons before respawning, so layouts never stack.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using Model.Helper;

public class KeyboardScript : MonoBehaviour 
{
	/// <summary>
	/// Assigned in Start, so the last started instance wins; Input_LoseFocus also reaches its own
	/// layout switch through this field.
	/// </summary>
	public static KeyboardScript Instance;

	/// <summary>
	/// Duration in seconds for every DOMove tween here, despite the name.
	/// </summary>
	public float moveInSecond=10;
	private int sWidth;
	public GameObject screenDetect;
	[HideInInspector]
	public float ratio;//Unity unit per pixel
	[HideInInspector]
	public GameObject screenBottomPoint;

	[HideInInspector]
	public bool moveScene=false;

	[HideInInspector]
	public InputLabelClickListener currentLabelInput;
	[HideInInspector]
	public int kbType;//0: abc, 1:123

	/// <summary>
	/// Compared against opt in Spawn_Keyboard and Switch_Keyboard; any other value spawns no keys.
	/// </summary>
	public readonly int KEYBOARD_CHARACTER =0;
	public readonly int KEYBOARD_NUMBER =1;

	/// <summary>
	/// Rebuilt on each spawn; entry i holds the characters for rowParent[i].
	/// </summary>
	private List<char[]> alphabet=new List<char[]>();
	private char[] alphabet_01=new char[]{'q','w','e','r','t','y','u','i','o','p'};
	private char[] alphabet_02=new char[]{'a','s','d','f','g','h','j','k','l'};
	private char[] alphabet_03=new char[]{'z','x','c','v','b','n','m'};
	private char[] alphabet_14=new char[]{'"','*','0'};


	private char[] alphabet_11=new char[]{'1','2','3','4','5','6','7','8','9','0'};
	private char[] alphabet_12=new char[]{'&','%','/','|','\\','*','!','?',';','#'};
	private char[] alphabet_13=new char[]{'-','_',',','=','.'};

	public GameObject kbButtonPrefab;
	/// <summary>
	/// Set to sWidth/10 by integer division, so a 720-pixel screen gives 72.
	/// </summary>
	private int buttonWidth;
	/// <summary>
	/// The number layout touches rowParent[3] and indexes alphabet[i] for every row, so this array
	/// must hold exactly four rows.
	/// </summary>
	public UnityEngine.Transform[] rowParent;
	public GameObject 	btnSwitchKB,
	btnShift,
	btnSpace,
	btnDone,
	btnCommas,
	BtnBackSpace,
	btnPlus;
	/// <summary>
	/// While true, Update skips all focus checks.
	/// </summary>
	public bool onDone;

	void Start()
	{
		Instance=this;

		// The world height of the screen is taken as 2 units: a 640-pixel-high widget gives 2/640
		// = 0.003125 units per pixel.
		ratio=2f/screenDetect.GetComponent<UIWidget>().height;
		screenBottomPoint=new GameObject("Screen Bottom Point");
		// Integer half-height times ratio puts the marker at about y = -1, the screen's bottom
		// edge.
		screenBottomPoint.transform.position=new Vector3(0,-screenDetect.GetComponent<UIWidget>().height/2*ratio,0);
		screenBottomPoint.SetActive(false);
		moveScene=false;

		sWidth=screenDetect.GetComponent<UIWidget>().width;
		// Matching the screen width lets ten keys of sWidth/10 fill one row.
		GetComponent<UIWidget>().width=sWidth;

		// Must run before the Reposition_SpecialRow calls, which read the buttonWidth it sets.
		Spawn_Keyboard(0);

		// Index and span are in key widths from the left edge: with a 72-pixel key, btnSpace sits
		// at -360+72*5.125 = 9 and is round(72*5.75) = 414 wide.
		Reposition_SpecialRow(btnSwitchKB,"left",0.625f,1.25f);
		Reposition_SpecialRow(btnCommas,"left",1.75f,1);
		Reposition_SpecialRow(btnSpace,"left",5.125f,5.75f);
		Reposition_SpecialRow(btnDone,"left",9,2);
		Reposition_SpecialRow(BtnBackSpace,"left",9.375f,1.25f);

		// Shift and plus share one slot; only one of them is ever shown.
		Reposition_SpecialRow(btnShift,"left",0.625f,1.25f);
		Reposition_SpecialRow(btnPlus,"left",0.625f,1.25f);
		
		btnShift.SetActive(true);
		btnPlus.SetActive(false);
	}
	void Update()
	{
		if(!onDone)
		{
			CheckLoseFocusClick();

		}
	}

	/// <summary>
	/// currentLabelInput must be set before the call, otherwise only an error is logged.
	/// </summary>
	public void Active_VirtualKeyboard()
	{
		if(currentLabelInput!=null)
		{
			// Other input types keep whichever layout is current.
			if(currentLabelInput.inputType==InputLabelClickListener.InputType.Number)
			{
				Switch_Keyboard(KEYBOARD_NUMBER);
			}

			float kbHeight=GetComponent<UIWidget>().height;
			float kbHeightUnity=kbHeight*ratio;
			// Pixel offset from the screen bottom to where the input's centre would sit 10 pixels
			// above the keyboard top, converted to units.
			float distanceFromPointToInputToKB=(kbHeight+currentLabelInput.GetComponent<UIWidget>().height/2+10)*ratio;
			
			Vector3 target=new Vector3(0,screenBottomPoint.transform.position.y+distanceFromPointToInputToKB,0);
			float distance=Vector3.Distance(new Vector3(0,currentLabelInput.transform.position.y,0),new Vector3(0,target.y,0));
			// Gap from the input's bottom edge down to the screen bottom.
			float distanceInputToKeyboardTop=Vector3.Distance(new Vector3(0,currentLabelInput.transform.position.y-currentLabelInput.GetComponent<UIWidget>().height/2*ratio,0),new Vector3(0,screenBottomPoint.transform.position.y,0));	
			// Centring the keyboard half its height above the marker puts its bottom edge on the
			// screen's bottom.
			transform.DOMove(new Vector3(0,screenBottomPoint.transform.position.y+kbHeightUnity/2,0),moveInSecond).OnComplete(delegate(){
			});

			// When the input's bottom lies lower than the keyboard top, the container is tweened
			// to world y equal to the gap; moveScene records this so Input_LoseFocus can return it
			// to the origin.
			if(distanceInputToKeyboardTop<kbHeightUnity)
			{
				currentLabelInput.inputContainer.transform.DOMove(new Vector3(0,distance,0),moveInSecond);
				moveScene=true;
			}
		}
		else
		{
			Debug.LogError ("currentLabelInput null");
		}
	}
	/// <summary>
	/// On a left press, a different tagged input takes focus from the current one, the same input
	/// (matched by name) is ignored, and any click outside the keyboard and its keys, or on
	/// nothing, drops focus.
	/// </summary>
	public void CheckLoseFocusClick()
	{
		if(Input.GetMouseButtonDown(0))
		{
			GameObject temp=UICamera.selectedObject;
			if(temp!=null)
			{
				if(temp.tag.Equals("CustomizedInput"))
				{
					if(currentLabelInput!=null)
					{
						if(!currentLabelInput.transform.name.Equals(temp.name))
						{
							Input_LoseFocus();
							temp.GetComponent<InputLabelClickListener>().CustomizedInputOnClick();
						}
					}
					else
					{
						temp.GetComponent<InputLabelClickListener>().CustomizedInputOnClick();
					}
				}
				else
				{
					if(temp.GetComponent<KeyboardScript>()==null && temp.tag!="buttonKB")
					{
						Input_LoseFocus();
					}
				}
			}
			else
			{
					Input_LoseFocus();				
			}
		}
	}

	/// <summary>
	/// Only "left" is handled; any other string changes nothing.
	/// </summary>
	private void Reposition_SpecialRow(GameObject go, string str,float index,float buttonSpan=1)
	{
		if(str.Equals("left"))
		{
			go.GetComponent<UIWidget>().width=Mathf.RoundToInt(buttonWidth*buttonSpan);
			go.transform.localPosition=new Vector3(-(sWidth/2)+buttonWidth*index,go.transform.localPosition.y,0);
		}
	}

	/// <summary>
	/// Adds buttons without removing old ones; Switch_Keyboard clears the rows first.
	/// </summary>
	private void Spawn_Keyboard(int opt)
	{
		kbType=opt;
		if(opt==KEYBOARD_CHARACTER)
		{
			buttonWidth=sWidth/10;
			alphabet=new List<char[]>();
			alphabet.Add(alphabet_01);
			alphabet.Add(alphabet_02);
			alphabet.Add(alphabet_03);

			rowParent[0].localPosition=new Vector3(0,rowParent[0].localPosition.y,0);
			// Rows 1 and 2 are shifted by half and one and a half keys to stagger them.
			rowParent[1].localPosition=new Vector3(buttonWidth/2,rowParent[1].localPosition.y,0);
			rowParent[2].localPosition=new Vector3(buttonWidth*1.5f,rowParent[2].localPosition.y,0);

			// Letters fill only the first three rows; the last row is left for the number layout.
			for(int i=0;i<rowParent.Length-1;i++)
			{
				int count=0;
				// Centre of the first key: -360+36 = -324 for a 720-pixel screen.
				int start=-(sWidth/2)+buttonWidth/2;
				
				while(count<alphabet[i].Length)
				{
					GameObject btn=(GameObject)Instantiate(kbButtonPrefab);
					btn.transform.parent=rowParent[i];
					btn.transform.localPosition=new Vector3(start+buttonWidth*count,0,0);
					btn.transform.localScale=Vector3.one;
					btn.transform.GetComponent<UIWidget>().width=buttonWidth;
					
					char d=alphabet[i][count];
					// Keys are named "bt-q" with a child "Label-q", so the prefab's first child
					// needs a UILabel.
					btn.transform.name="bt-"+d;
					btn.transform.GetChild(0).name="Label-"+d;
					btn.transform.GetChild(0).GetComponent<UILabel>().text=d+string.Empty;
					// This tag keeps CheckLoseFocusClick from dropping focus when a key is
					// pressed.
					btn.tag="buttonKB";
					
					count++;
				}
			}
		}
		else if (opt==KEYBOARD_NUMBER)
		{
			buttonWidth=sWidth/10;
			alphabet=new List<char[]>();
			alphabet.Add(alphabet_11);
			alphabet.Add(alphabet_12);
			alphabet.Add(alphabet_13);
			alphabet.Add(alphabet_14);
			
			rowParent[0].localPosition=new Vector3(0,rowParent[0].localPosition.y,0);
			rowParent[1].localPosition=new Vector3(0,rowParent[1].localPosition.y,0);
			rowParent[2].localPosition=new Vector3(buttonWidth*1.45f,rowParent[2].localPosition.y,0);
			rowParent[3].localPosition=new Vector3(0,rowParent[3].localPosition.y,0);

			// Saves the base width, since row 2 widens it and the other rows restore it.
			int b=buttonWidth;
			for(int i=0;i<rowParent.Length;i++)
			{
				if(i==2)
				{
					// With 72-pixel keys this gives 72*10/7 = 102; row 3 comes last and resets the
					// value, so buttonWidth ends at the base width.
					buttonWidth=buttonWidth*10/7;
				}
				else
				{
					buttonWidth=b;
				}

				int count=0;
				int start=-(sWidth/2)+buttonWidth/2;
				
				while(count<alphabet[i].Length)
				{
					GameObject btn=(GameObject)Instantiate(kbButtonPrefab);
					btn.transform.parent=rowParent[i];
					btn.transform.localPosition=new Vector3(start+buttonWidth*count,0,0);
					btn.transform.localScale=new Vector3(1,1,1);
					btn.transform.GetComponent<UIWidget>().width=buttonWidth;
					
					char d=alphabet[i][count];
					btn.transform.name="bt-"+d;
					btn.transform.GetChild(0).name="Label-"+d;
					btn.transform.GetChild(0).GetComponent<UILabel>().text=d+string.Empty;
					btn.tag="buttonKB";
					
					count++;
				}
			}
		}
	}

	/// <summary>
	/// Always clears currentLabelInput; the other steps run only when an input was focused.
	/// </summary>
	public void Input_LoseFocus()
	{
		if(currentLabelInput!=null)
		{
			currentLabelInput.LoseFocus();
			Instance.Switch_Keyboard(KEYBOARD_CHARACTER);
			// Sends the keyboard to y = -700 pixels in world units.
			transform.DOMove(new Vector3(0,-700*ratio,0),moveInSecond).OnComplete(delegate(){
			});
			if(moveScene)
			{
				currentLabelInput.inputContainer.transform.DOMove(Vector3.zero,moveInSecond);
				moveScene=false;
			}
		}
		currentLabelInput=null;
	}
	public void Switch_Keyboard(int opt)
	{
		for(int i=0;i<rowParent.Length;i++)
		{
			foreach(Transform go in rowParent[i])
			{
				// Destroy is deferred to the end of the frame, so old keys remain in the hierarchy
				// briefly.
				GameObject.Destroy(go.gameObject);
			}
		}

		Spawn_Keyboard(opt);

		if(opt==KEYBOARD_CHARACTER)
		{
			// The switch key shows the layout it leads to.
			btnSwitchKB.transform.GetChild(0).GetComponent<UILabel>().text="123";

			btnShift.SetActive(true);
			btnPlus.SetActive(false);
		}
		else if(opt==KEYBOARD_NUMBER)
		{
			btnSwitchKB.transform.GetChild(0).GetComponent<UILabel>().text="ABC";
			btnShift.SetActive(false);
			btnPlus.SetActive(true);
		}
	}

	public void Active_OnDoneClick()
	{
		onDone=true;
	}
	public void Deactive_OnDoneClick()
	{
		onDone=false;
	}

}
