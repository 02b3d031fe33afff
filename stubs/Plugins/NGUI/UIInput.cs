// Stand-in for NGUI's UIInput: holds its value (setting a different value runs onChange); no keyboard, no caret,
// no label updating.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum KeyboardType
    {
        Default,
        ASCIICapable,
        NumbersAndPunctuation,
        URL,
        NumberPad,
        PhonePad,
        NamePhonePad,
        EmailAddress
    }

    /// <summary>The input whose handlers are running.</summary>
    public static UIInput current;

    private string mValue = "";

    public string defaultText = "";

    public KeyboardType keyboardType;

    public bool isSelected;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    public List<EventDelegate> onSubmit = new List<EventDelegate>();

    public string value
    {
        get { return mValue; }
        set
        {
            value = value ?? "";
            if (value == mValue)
            {
                return;
            }
            mValue = value;
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = null;
            }
        }
    }
}
