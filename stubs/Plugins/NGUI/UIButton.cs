// Stand-in for NGUI's UIButton: on the OnClick message it runs its onClick handlers when enabled (a collider on the
// object, if any, must be enabled too, as NGUI's raycast needs it); normalSprite goes to its sprite. No colour or
// sprite transitions.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    /// <summary>The button whose handlers are running.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    private string mNormalSprite;

    public bool isEnabled
    {
        get
        {
            if (!enabled)
            {
                return false;
            }
            Collider[] colliders = GetComponents<Collider>();
            if (colliders.Length == 0)
            {
                return true;
            }
            foreach (Collider c in colliders)
            {
                if (c.enabled)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>The sprite shown at rest; set onto the UISprite of the object.</summary>
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite[] sprites = GetComponents<UISprite>();
            if (sprites.Length > 0)
            {
                sprites[0].spriteName = value;
            }
        }
    }

    private void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}
