// Stand-in for NGUI's UICamera: no raycasts and no input processing; Notify sends an NGUI event message (OnClick,
// OnPress, ...) to an active object, which is how a click reaches the handlers. The static state the scripts read
// is kept as data.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller
    }

    /// <summary>A pointer's state; only its screen position is kept.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
    }

    private static Camera mCamera;

    public static ControlScheme currentScheme = ControlScheme.Mouse;

    public static MouseOrTouch currentTouch = new MouseOrTouch();

    public static Ray currentRay;

    public static GameObject selectedObject;

    /// <summary>The camera of the UI: one hidden camera object, made at first use and kept across scenes.</summary>
    public static Camera currentCamera
    {
        get
        {
            if (mCamera == null)
            {
                GameObject go = new GameObject("UICamera");
                DontDestroyOnLoad(go);
                mCamera = go.AddComponent<Camera>();
            }
            return mCamera;
        }
        set
        {
            mCamera = value;
        }
    }

    /// <summary>Sends the message to the object's scripts when the object is active (no receiver needed).</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy)
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }
}
