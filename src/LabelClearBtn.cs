/*
 * Clears a UILabel's text and, when that object carries an InputLabelClickListener, empties the
 * listener's text too.
 */
using UnityEngine;

public class LabelClearBtn : MonoBehaviour 
{
	public UILabel TheLabel;
	private InputLabelClickListener keyboard;
	// Use this for initialization
	void Start () {
		keyboard = TheLabel.GetComponent<InputLabelClickListener>();
	}
	
	public void Clear()
	{
		TheLabel.text=string.Empty;
		if(keyboard!=null)
		{
			keyboard.setText(string.Empty);
		}
	}
}
