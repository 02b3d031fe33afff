// Stand-in for NGUI's UIAtlas, UIFont, BMFont and BMGlyph: art is not loaded, so an atlas holds nothing and a font
// has no glyphs.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
    private readonly BMFont mFont = new BMFont();

    public BMFont bmFont
    {
        get { return mFont; }
    }
}

public class BMFont
{
    /// <summary>The glyph of a character: none, no font data is loaded.</summary>
    public BMGlyph GetGlyph(int index)
    {
        return null;
    }
}

public class BMGlyph
{
}
