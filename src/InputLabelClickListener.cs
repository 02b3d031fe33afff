/*
 * Turns a UILabel into an editable text field fed by physical keys in Update and by public calls
 * such as Insert and DoBackspace. Edits splice text around the selection indices, filter each
 * character through Validate, and store the result: Email and PhoneNumber types edit validateText,
 * and Check_InputFormat copies it into textValue once it matches a pattern, while every other type
 * edits textValue directly. UpdateLabel redraws the label, masking passwords, scrolling
 * single-line clamped labels through mDrawStart and the pivot, and drawing the caret or selection
 * into a child texture. CustomizedInputOnClick (or Focus, after half a second) gives focus and
 * registers with KeyboardScript.Instance; LoseFocus restores the placeholder and Cleanup hides the
 * caret.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections.Generic;

public class InputLabelClickListener : MonoBehaviour {
    
	[HideInInspector] public bool isFocus;
	[HideInInspector] public string inputText;
	
	private UILabel label;

	[HideInInspector]public float disBoxInputToXPOS;

	public GameObject keyboard;
	public GameObject inputContainer;

	public int characterLimit;
	
	public string defaultText;
    /// <summary>
    /// True while the label shows defaultText instead of entered text.
    /// </summary>
    [HideInInspector] public bool isDefault = true;
    private string textValue = string.Empty;
	private string validateText = string.Empty;
	
	void Awake(){
		// Runs in Awake, so the tag is already set before any Start method runs.
		this.gameObject.tag = "CustomizedInput";
	}
    /// <summary>
    /// Start assigns this, so when several instances exist the last one started is held here.
    /// </summary>
    public static InputLabelClickListener Instance = null; 
	// Use this for initialization
	void Start () 
	{
        Instance = this;
        isFocus = false;
        SetDefaultText();
		label = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(isFocus){
			if((inputText = Input.inputString) != null && inputText.Length > 0){
				// The length check reads textValue, and the backspace exception lets deletion
				// through even when the text is at the limit.
				if(getText().Length < characterLimit || inputText.IndexOf('\b') >= 0) Insert(inputText);
            }else if(Input.GetKeyDown(KeyCode.Backspace)){
                DoBackspace();
            }
			
			// Toggles the caret every half second of real time, so it keeps blinking when
			// timeScale is zero.
			if (mCaret != null && mNextBlink < RealTime.time)
			{
				mNextBlink = RealTime.time + 0.5f;
				mCaret.enabled = !mCaret.enabled;
			}
		}
	}

    private void UpdateLabel()
    {
 
		if (label != null)
		{
            string fullText;
            string processedText = textValue;
            switch (inputType)
            {
                case InputType.Password:
                    fullText = string.Empty;
                    string sh = "*";
                    // Character 42 is '*'; if the bitmap font has no glyph for it, each hidden
                    // character is drawn as 'x'.
                    if (label.bitmapFont != null && label.bitmapFont.bmFont != null && label.bitmapFont.bmFont.GetGlyph(42) == null) sh = "x";

                    for (int i = 0, imax = processedText.Length; i < imax; ++i) fullText += sh;
                    break;
                case InputType.PhoneNumber:
                    fullText = getValidateText();
                    break;
                case InputType.Email:
                    fullText = getValidateText();
                    break; 
                default:
                    fullText = processedText;
                    break;
            }

            // The caret is taken as the end of the displayed text, so divText holds all of it,
            // trueText is empty, and the scroll logic below keeps the end visible.
            int cachedCaret = fullText.Length;
            string divText = fullText.Substring(0, cachedCaret);
            string trueText = fullText.Substring(cachedCaret, fullText.Length - cachedCaret);

            fullText = divText+trueText;

            // If the text is too long, remove some of it to make it fit
            if (label.overflowMethod == UILabel.Overflow.ClampContent && label.maxLineCount == 1)
            {
                // Gives how many leading characters must be skipped for the rest to fit on one
                // line; zero means everything fits.
                int offset = label.CalculateOffsetToFit(fullText);

                if (offset == 0)
                {
                    mDrawStart = 0;
                    RestoreLabelPivot();
                }
                else if (cachedCaret < mDrawStart)
                {
                    mDrawStart = cachedCaret;
                    SetPivotToLeft();
                }
                else if (offset < mDrawStart)
                {
                    mDrawStart = offset;
                    SetPivotToLeft();
                }
                else
                {
                    // Example: mDrawStart 0 and offset 4 reach this branch, the caret-prefix
                    // offset is again 4, so mDrawStart becomes 4, the pivot goes right and the
                    // first four characters are cut off.
                    offset = label.CalculateOffsetToFit(fullText.Substring(0, cachedCaret));

                    if (offset > mDrawStart)
                    {
                        mDrawStart = offset;
                        SetPivotToRight();
                    }
                }

                // mDrawStart is kept between calls, so the visible window stays put until the
                // caret or the length forces a shift.
                if (mDrawStart != 0) fullText = fullText.Substring(mDrawStart, fullText.Length - mDrawStart); 
            }
            else
            {
                mDrawStart = 0;
                RestoreLabelPivot();
            }
            label.text = fullText;

            if (isFocus)
            {
                // Print the corresponding selection
                int startPos = mSelectionStart - mDrawStart;
                int endPos = mSelectionEnd - mDrawStart;
                // We need a blank texture for the selection
                if (mBlankTex == null)
                {
                    // A 2x2 white texture, tinted by caretColor and selectionColor when the
                    // overlay is printed.
                    mBlankTex = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                    for (int y = 0; y < 2; ++y)
                        for (int x = 0; x < 2; ++x)
                            mBlankTex.SetPixel( x, y, Color.white);
                    mBlankTex.Apply();
                }

                // Create the selection caret
                if (mCaret == null)
                {
                    // Created lazily as a child widget of the label and anchored to it, so it
                    // follows the label's position.
                    mCaret = NGUITools.AddWidget<UITexture>(label.cachedGameObject);
                    mCaret.name = "Input Caret";
                    mCaret.mainTexture = mBlankTex;
                    mCaret.fillGeometry = false;
                    mCaret.pivot = label.pivot;
                    mCaret.SetAnchor(label.cachedTransform);
                }
                else
                {
                    mCaret.pivot = label.pivot;
                    mCaret.mainTexture = mBlankTex;
                    mCaret.MarkAsChanged();
                    mCaret.enabled = true;
                }

                // Refresh the caret
                if (startPos != endPos) {
                    // PrintOverlay fills the caret widget's geometry with a caret bar or a
                    // highlight covering the range from startPos to endPos.
                    label.PrintOverlay(startPos, endPos, mCaret.geometry, null, caretColor, selectionColor);
                }else {
                    label.PrintOverlay(startPos, endPos, mCaret.geometry, null, caretColor, selectionColor);
                }
                // Drawing restarts the blink timer, so the caret stays visible right after each
                // edit.
                mNextBlink = RealTime.time + 0.5f;
            }
            else Cleanup();
        }
    }

    public void SetDefaultText(){
		GetComponent<UILabel>().text = defaultText;
		isDefault = true;
	}
	
	public void CustomizedInputOnClick(){
		// Puts the caret at the end of the stored text; when the text is empty only mSelectionEnd
		// is reset to 0.
		if (string.IsNullOrEmpty(textValue))
		{
			mSelectionEnd = 0;
		}
		else
		{
			mSelectionStart = textValue.Length;
			mSelectionEnd = mSelectionStart;
		}

		KeyboardScript.Instance.currentLabelInput = this;

		isFocus = true;
		// Clears the placeholder only; the stored text is left unchanged.
		if(isDefault) GetComponent<UILabel>().text = string.Empty;

        KeyboardScript.Instance.Active_VirtualKeyboard();
        UpdateLabel();
    }

	public string getValidateText ()
	{
		return validateText;
	}

	public void setValidateText (string str)
	{
		validateText = str;
		UpdateLabel();
	}
	
	public string getText(){
		return textValue;
	}
	public void setText(string str){
		// An empty value shows the placeholder and skips UpdateLabel; otherwise the label is
		// written first and then redrawn by UpdateLabel.
		textValue = str;

		if (string.IsNullOrEmpty(str))
		{
			SetDefaultText();
		}
		else
		{
			if(inputType == InputType.Password){
				GetComponent<UILabel>().text = string.Empty;
				for(int i=0;i<str.Length;i++) GetComponent<UILabel>().text += "*";
			}else
				GetComponent<UILabel>().text = str;
			
			UpdateLabel();
		}
    }
    #region Validation System
    /// <summary>
    /// Reverses the trimmed string, adds a comma after every third character unless it is the last,
    /// then reverses back. Example: "1234567" becomes "765,432,1" and then "1,234,567"; "123" gets
    /// no comma. Any characters are grouped, not only digits.
    /// </summary>
    public string Convert_NumberFormat (string num) {
		int amountWord = 0;
		string frontGarbage = num.ToString().Trim();
		string backGarbage= string.Empty;
		for (int i = frontGarbage.Length-1; i >= 0; i--)
		{
			backGarbage += frontGarbage[i];
			if(++amountWord % 3 == 0 && amountWord+1 <= frontGarbage.Length)
			{
				backGarbage += "," ;
			}
		}
		frontGarbage = string.Empty;
		
		for (int i = backGarbage.Length-1; i >= 0; i--)
		{
			frontGarbage += backGarbage[i];
		}    
        return frontGarbage;
	}
	#endregion

    #region 

	//===================||========================
	//===================|| Edit Text System
	//===================||

	public enum InputType{
		/// <summary>
		/// Email and PhoneNumber route edits into validateText; the other types edit textValue.
		/// </summary>
		NormalText,
		Number,
		Password,
		Email,
		PhoneNumber,
		ListedCharacter
	}

	public InputType inputType;
	public string listedCharacter;

	/// <summary>
	/// Only Email and PhoneNumber are checked; every other type returns true. A match copies
	/// validateText into textValue, and a failure clears both values and returns false.
	/// </summary>
	public bool Check_InputFormat () {
		string str = getValidateText();
		switch(inputType){
			case InputType.Email:
			if(Regex.IsMatch(str, "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z])@))(?(\\[)(\\[(\\d{1,3}\\.){3}\\d{1,3}\\])|(([0-9a-z][-\\w]*[0-9a-z]*\\.)+[a-z0-9][\\-a-z0-9]{0,22}[a-z0-9]))$")){
				setText(str);
				}
			else{
				setText(string.Empty);
                setValidateText(string.Empty);
				return false;
			}
			break;
			
			case InputType.PhoneNumber:
			// Needs three digits, then two groups of three or four digits with optional '-', '.'
			// or space between them, for example "123-4567-890".
			if(Regex.IsMatch(str, @"^\(?\+?([0-9]{3})\)?[-. ]?([0-9]{3,4})[-. ]?([0-9]{3,4})$"))
			{
				setText(str);
			}else{
				setText(string.Empty);
                setValidateText(string.Empty);
                return false;
			}
			break;
		}
		
		return true;
	}

	public void Focus () {
		KeyboardScript.Instance.currentLabelInput = this;
		StartCoroutine(IEFocus());
	}
	
	public IEnumerator IEFocus() {
		// The half-second delay runs on scaled time, so it does not finish while timeScale is
		// zero.
		yield return new WaitForSeconds(0.5f);
		CustomizedInputOnClick();
	}
	
	public void LoseFocus () {
		// Check_InputFormat runs first on every call and may change both values before the length
		// tests read them.
		if((!Check_InputFormat() && getValidateText().Length <= 0) || getText().Length <= 0) SetDefaultText();
		isFocus = false;
		if(getText().Trim().Length <= 0) SetDefaultText();
        else{
            isDefault = false;
			// Password labels keep the masked text from UpdateLabel instead of showing the real
			// value.
			if(inputType != InputType.Password)GetComponent<UILabel>().text = getText();
		}
        Cleanup();
    }

	/// <summary>
	/// Clean up all temporary objects.
	/// </summary>

	public void Cleanup ()
	{
		// The caret widget is only hidden, but the texture is destroyed and made again by the next
		// focused UpdateLabel.
		if (mCaret != null) mCaret.enabled = false;
        if (mBlankTex != null)
        {
            NGUITools.Destroy(mBlankTex);
            mBlankTex = null;
        }
	}

	/// <summary>
	/// Force-shift the pivot to the left. We need this to make the text label behave properly.
	/// </summary>

	protected void SetPivotToLeft ()
	{
		// Keeps the vertical part of mPivot and forces the horizontal part to the left edge.
		Vector2 po = NGUIMath.GetPivotOffset(mPivot);
		po.x = 0f;
		label.pivot = NGUIMath.GetPivot(po);
	}

	/// <summary>
	/// Force-shift the pivot to the right. We need this to make the text label behave properly.
	/// </summary>

	protected void SetPivotToRight ()
	{
		Vector2 po = NGUIMath.GetPivotOffset(mPivot);
		po.x = 1f;
		label.pivot = NGUIMath.GetPivot(po);
	}

	/// <summary>
	/// Restore the pivot of the label.
	/// </summary>

	public void RestoreLabelPivot ()
	{
		// Restores mPivot, which starts as Center and is never changed in this class.
		if (label != null && label.pivot != mPivot) 
		{
			label.pivot = mPivot;
		}
	}


	/// <summary>
	/// Event notification listener. Can be used to override touch event directly.
	/// </summary>

	protected  void OnPress (bool isPressed)
	{
		if (isPressed && isFocus && label != null)
		{
			if (UICamera.currentScheme == UICamera.ControlScheme.Mouse ||
				UICamera.currentScheme == UICamera.ControlScheme.Touch)
			{
				mSelectionEnd = GetCharUnderMouse();
                // Without Shift the click moves the caret; with Shift held it moves only the
                // selection end, extending the selection.
                if (!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)) mSelectionStart = mSelectionEnd;
                
                UpdateLabel();
			}
		}
	}

	/// <summary>
	/// Get the index of the character underneath the mouse.
	/// </summary>

	protected int GetCharUnderMouse ()
	{
		Vector3[] worldCorners = label.worldCorners;
		Ray ray = UICamera.currentRay;
		// Raycasts against the label's plane; mDrawStart is added because the hit index counts
		// from the first drawn character. A miss returns 0.
		Plane p = new Plane(worldCorners[0], worldCorners[1], worldCorners[2]);
		float dist;
		return (p.Raycast(ray, out dist)) ? mDrawStart + label.GetCharacterIndexAtPosition(ray.GetPoint(dist), false) : 0;
	}

    public void DoBackspace ()
	{
		string str = string.Empty;
		// Works on the same value Insert edits, so Email and PhoneNumber delete from validateText.
		if(inputType == InputType.Email || inputType == InputType.PhoneNumber) str = getValidateText();
		else str = getText();

		if(!string.IsNullOrEmpty(str))
		{
			if (mSelectionStart == mSelectionEnd)
			{
			    if (mSelectionStart < 1) return;
				// With no selection, widens it one character back so that Insert with an empty
				// string deletes that character; a caret at 0 does nothing.
				mSelectionEnd = mSelectionEnd - 1;
			}
			Insert(string.Empty);
		}
    }

	public void Insert (string text)
	{
		string left = GetLeftText();
		string right = GetRightText();
		int rightLen = right.Length;
		// Result is left part, filtered new characters, then right part; the selected range
		// between them is dropped. Example: "abc" with caret 1 and "X" gives "aXbc", caret 2.
		var sb = new System.Text.StringBuilder(left.Length + right.Length + text.Length);  
		sb.Append(left);

		for (int i = 0, imax = text.Length; i < imax; ++i)
		{
			char ch = text[i];
			// Character 8 is backspace and removes the last character built so far, which may come
			// from the left part.
			if (ch == 8)
			{
				if (sb.Length > 0) sb.Length = sb.Length - 1;
				continue;
			}
			// Stops once the left, accepted and right characters reach characterLimit; a limit of
			// 0 or less means no limit.
			if (characterLimit > 0 && sb.Length + rightLen >= characterLimit)
				break;
            
            if (Validate(ch).ToCharArray().Length > 0)
            {
                ch = Validate(ch).ToCharArray()[0];
                if (ch != 0) sb.Append(ch);
            }
            // Even if this input is not valid, we still want to update the position

            if (string.IsNullOrEmpty(textValue))
            {
                mSelectionStart = 0;
                mSelectionEnd = 0;
            }
            else
            {
                // While characters are added, the selection is reset to the end of textValue and
                // the label redrawn for each one.
                mSelectionStart = textValue.Length;
                mSelectionEnd = mSelectionStart;
            }
            UpdateLabel();
		}
        // The caret goes after the inserted text, before the right part is appended.
        mSelectionStart = sb.Length;
        mSelectionEnd = mSelectionStart;

        // Append the right side
        for (int i = 0, imax = right.Length; i < imax; ++i)
            {
                char ch = right[i];
                if (ch != 0)
                {
                    sb.Append(ch);
                }
            }

        if (inputType == InputType.PhoneNumber || inputType == InputType.Email){
            setValidateText(sb.ToString());
        }else{
            setText(sb.ToString());
        }
        UpdateLabel();
    }

    /// <summary>
    /// Returns the character as a one-character string if the input type accepts it, or an empty
    /// string if not. Number and PhoneNumber accept only characters that int.TryParse reads as a
    /// number, and ListedCharacter accepts only characters found in listedCharacter.
    /// </summary>
    public string Validate (char str) {
        int n;
		bool result = true;
        switch(inputType){
			case InputType.Number: 
				result = int.TryParse(str+string.Empty, out n);
			break;
			
			case InputType.Password: 
			break;
			
			case InputType.NormalText:
			break;
			
			case InputType.ListedCharacter:
				if(!listedCharacter.Contains(str+string.Empty)) result = false;
			break;
			
			case InputType.Email:
			break;
			
			case InputType.PhoneNumber:
			result = int.TryParse(str+string.Empty, out n);
			break;
		}
        return (result) ? str+string.Empty : string.Empty;
    }

    // Value worth remembering
	protected int mDrawStart;
	/// <summary>
	/// Caret and selection bounds as indices into the edited text; equal values mean a plain caret.
	/// </summary>
	private int mSelectionStart;
	private int mSelectionEnd;
	[System.NonSerialized] protected UITexture mCaret;
	[System.NonSerialized] protected Texture2D mBlankTex;
	[System.NonSerialized] protected float mNextBlink = 0f;
	public Color caretColor = new Color(1f, 1f, 1f, 0.8f);
	public Color selectionColor = new Color(1f, 0.8745098f, 0.5529412f, 0.5f);
	[System.NonSerialized] protected UIWidget.Pivot mPivot = UIWidget.Pivot.Center;
	[System.NonSerialized] protected bool mLoadSavedValue = true;

	/// <summary>
	/// Left side of the selected text.
	/// </summary>

	protected string GetLeftText ()
	{
		int min = Mathf.Min(mSelectionStart, mSelectionEnd);
        if (inputType== InputType.PhoneNumber || inputType == InputType.Email){
			// Text before the smaller selection bound, or empty when there is no text or the bound
			// is negative.
			return (string.IsNullOrEmpty(getValidateText()) || min < 0) ? string.Empty : getValidateText().Substring(0, min); 
		}else{
			return (string.IsNullOrEmpty(getText()) || min < 0) ? string.Empty : getText().Substring(0, min);		
		}
    }

	/// <summary>
	/// Right side of the selected text.
	/// </summary>

	protected string GetRightText ()
	{
        int max = Mathf.Max(mSelectionStart, mSelectionEnd);
        if (inputType== InputType.PhoneNumber || inputType == InputType.Email){
			// Text after the larger selection bound, or empty when that bound is at or past the
			// end.
			return (string.IsNullOrEmpty(getValidateText()) || max >= getValidateText().Length) ? string.Empty : getValidateText().Substring(max);
		}else{
			return (string.IsNullOrEmpty(getText()) || max >= getText().Length) ? string.Empty : getText().Substring(max);
		}
    }
    #endregion
    public void SetCallBack(OnNextEvent callback)
    {
        // Stores the delegate in onNext, replacing any earlier one.
        onNext = callback;
    }

    public delegate void OnNextEvent();
    public OnNextEvent onNext;
}
