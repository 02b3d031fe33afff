/*
 * Turns on-screen key presses into edits of KeyboardScript.Instance.currentLabelInput. Letter keys
 * insert the text of their first child's UILabel, so the typed character matches what the key
 * shows after shift changes case. Done runs as a coroutine over several frames.
 */
using UnityEngine;
using System.Collections;

public class InputButtonKeyboard : MonoBehaviour {
	
	/// <summary>
	/// Counts shift presses on this component; odd means upper case and even means lower, so the
	/// first press from 0 gives upper case.
	/// </summary>
	int shiftCount;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	// ============================================================================ //

	//	input value

	public void InputButton_Click ()
	{
		string textInput = transform.GetChild (0).GetComponent<UILabel> ().text;
		KeyboardScript.Instance.currentLabelInput.Insert (textInput);
	}

	// ============================================================================ //

	//	Shift

	public void Shift_Click ()
	{
		// Each key under every rowParent needs a UILabel on its first child; digits and symbols
		// pass through ToLower and ToUpper unchanged.
		shiftCount++;

		//LOWERCASE - EVEN
		if (shiftCount % 2 == 0) 
		{
			for (int i = 0; i < KeyboardScript.Instance.rowParent.Length; i++) 
			{
				foreach(Transform trans in KeyboardScript.Instance.rowParent[i])
				{
					//get a reference to the label child
					var vLabel = trans.GetChild(0).transform.GetComponent<UILabel>().text;
					
					//transform the label 
					trans.GetChild(0).transform.GetComponent<UILabel>().text = vLabel.ToLower();
				}
			}
		}

		if (shiftCount % 2 == 1) 
		{
			for (int i = 0; i < KeyboardScript.Instance.rowParent.Length; i++) 
			{
				foreach(Transform trans in KeyboardScript.Instance.rowParent[i])
				{
					//get a reference to the label child
					var vLabel = trans.GetChild(0).transform.GetComponent<UILabel>().text;
					
					//transform the label 
					trans.GetChild(0).transform.GetComponent<UILabel>().text = vLabel.ToUpper();
				}
			}
		}
	}

	// ============================================================================ //


	//	Space

	public void Space_Click()
	{
		// Trimming blocks a leading space: with "" or "  " in the field nothing is inserted, while
		// "a" gets a space.
		if (KeyboardScript.Instance.currentLabelInput.getText().Trim().Length > 0) 
		{
			KeyboardScript.Instance.currentLabelInput.Insert(" ");
		}
	}

	// ============================================================================ //

	//	Backspace

	public void Backspace_Click ()
	{
		KeyboardScript.Instance.currentLabelInput.DoBackspace();
	}

	// ============================================================================ //
	
	//	Done button

	public void Done_Click()
	{
		StartCoroutine (IEDoneClick());
	}

	/// <summary>
	/// Each yield return null waits one frame, so the done state, losing focus and onNext happen on
	/// separate frames; Deactive_OnDoneClick runs 0.6 seconds after onNext.
	/// </summary>
	IEnumerator IEDoneClick()
	{
		KeyboardScript.Instance.Active_OnDoneClick ();
		yield return null;
		
		// Keeps the field that had focus, so its onNext still runs after Input_LoseFocus.
		InputLabelClickListener temp = KeyboardScript.Instance.currentLabelInput;
		
		//perform Done clicked
		KeyboardScript.Instance.Input_LoseFocus ();
		yield return null;
		//perform OnNext delegate
		if (temp.onNext != null) 
		{
			temp.onNext.Invoke();
		}
		yield return new WaitForSeconds (0.6f);
	
		KeyboardScript.Instance.Deactive_OnDoneClick ();
	}

	// ============================================================================ //	

	//	Switch Keyboard - characters or numbers

	public void Switch_KB ()
	{
		// Any layout other than characters switches back to characters.
		if (KeyboardScript.Instance.kbType == KeyboardScript.Instance.KEYBOARD_CHARACTER) {
			KeyboardScript.Instance.Switch_Keyboard (KeyboardScript.Instance.KEYBOARD_NUMBER);
		} else {
			KeyboardScript.Instance.Switch_Keyboard (KeyboardScript.Instance.KEYBOARD_CHARACTER);
		}
	}
	
}
