// Stand-in for NGUI's UIBasicSprite/UISprite/UITexture: sprite name, atlas, fill and texture kept as data; no
// drawing.
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    public enum Flip
    {
        Nothing,
        Horizontally,
        Vertically,
        Both
    }

    public Flip flip;

    public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
    public string spriteName = "";

    public UIAtlas atlas { get; set; }
}

public class UITexture : UIBasicSprite
{
    private readonly UIGeometry mGeometry = new UIGeometry();

    [SerializeField]
    private Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

    public bool fillGeometry = true;

    public UIGeometry geometry
    {
        get { return mGeometry; }
    }

    /// <summary>Sizes the widget to its texture.</summary>
    public void MakePixelPerfect()
    {
        if (mainTexture != null)
        {
            width = mainTexture.width;
            height = mainTexture.height;
        }
    }
}
