// Stand-in for NGUI's scrolling and arranging parts (UIScrollView, UIDragScrollView, UIGrid, UITable,
// UIWrapContent, UICenterOnChild, UIViewport): settings kept as data; nothing is laid out. A scroll view is dragged
// by the player's press, drag and release (OnPress, OnDrag): it moves by the drag and, released, springs back to where
// it was pressed (its content always fits) after the frame that sees the release.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

    /// <summary>True while pressed; the game's own code sets it too.</summary>
    public bool isPress;

    public UIProgressBar verticalScrollBar;

    private bool dragged;
    private bool released;
    private Vector3 pressedAt;

    public bool isDragging
    {
        get { return isPress && dragged; }
    }

    private void OnPress(bool pressed)
    {
        isPress = pressed;
        if (pressed)
        {
            pressedAt = transform.localPosition;
            dragged = false;
        }
        else
        {
            released = dragged;
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (isPress)
        {
            dragged = true;
            transform.localPosition += new Vector3(delta.x, delta.y, 0);
        }
    }

    private void LateUpdate()
    {
        if (released)
        {
            released = false;
            dragged = false;
            transform.localPosition = pressedAt;
        }
    }

    /// <summary>Scrolls back to the start: nothing to scroll.</summary>
    public void ResetPosition()
    {
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView { get; set; }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public float cellHeight = 200f;

    /// <summary>Lays the children out: no layout.</summary>
    public void Reposition()
    {
    }
}

public class UITable : MonoBehaviour
{
    /// <summary>Lays the children out: no layout.</summary>
    public void Reposition()
    {
    }
}

public class UIWrapContent : MonoBehaviour
{
    public int itemSize = 100;
}

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;

    public GameObject centeredObject { get; private set; }

    /// <summary>Centres on the child at once (no spring) and reports it to onCenter.</summary>
    public void CenterOn(Transform target)
    {
        centeredObject = target != null ? target.gameObject : null;
        if (onCenter != null)
        {
            onCenter(centeredObject);
        }
    }
}

public class UIViewport : MonoBehaviour
{
    public Transform topLeft { get; set; }

    public Transform bottomRight { get; set; }
}
