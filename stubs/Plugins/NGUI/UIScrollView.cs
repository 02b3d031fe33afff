// Stand-in for NGUI's scrolling and arranging parts (UIScrollView, UIDragScrollView, UIGrid, UITable,
// UIWrapContent, UICenterOnChild, UIViewport): settings kept as data; nothing is dragged or laid out.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

    /// <summary>Set by the game's own code; nothing drags here.</summary>
    public bool isPress;

    public UIProgressBar verticalScrollBar;

    public bool isDragging
    {
        get { return false; }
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
