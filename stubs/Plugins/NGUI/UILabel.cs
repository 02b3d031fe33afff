// Stand-in for NGUI's UILabel: holds its text and its settings as data; no font, no layout, no drawing (the whole
// text always fits).
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight
    }

    private string labelText = "";

    public string text
    {
        get { return labelText; }
        set { labelText = value ?? ""; }
    }

    public int fontSize = 16;

    public Color effectColor = Color.black;

    public NGUIText.Alignment alignment;

    public Overflow overflowMethod;

    public int maxLineCount;

    public UIFont bitmapFont { get; set; }

    /// <summary>How many leading characters must be cut for the text to fit: none, with no layout.</summary>
    public int CalculateOffsetToFit(string text)
    {
        return 0;
    }

    /// <summary>The character under a point: with no layout, the end of the text.</summary>
    public int GetCharacterIndexAtPosition(Vector3 worldPos, bool precise)
    {
        return labelText.Length;
    }

    /// <summary>Draws a caret or selection: nothing is drawn.</summary>
    public void PrintOverlay(int start, int end, UIGeometry caret, UIGeometry highlight, Color caretColor, Color highlightColor)
    {
    }
}

/// <summary>Stand-in for NGUI's UIGeometry: a widget's vertex buffers; nothing is drawn, so it holds nothing.</summary>
public class UIGeometry
{
}
