/*
 * Builds and caches the single popup used by scene code. Awake publishes the component as a static
 * Instance, and OnDestroy clears it. GetInstance creates the popup from PopupPrefab on the first
 * call, parents it here, and wires in this object's UIWidget and the optional in-game label and
 * background. Later calls return the cached component.
 */
using UnityEngine;
using Controller;
using Model;
using Model.Object;
using Model.Broadcast;

namespace View
{
    public class PopupInitializer : MonoBehaviour
    {
        public static PopupInitializer Instance;

        [HeaderAttribute("Popup Prefab")]
        public Object PopupPrefab;
        /* ingame popup */
        public UILabel IngamePopupLabel;
        public UISprite IngamePopupBg;

        /// <summary>
        /// Caches the spawned popup object; GetInstance fills it the first time it is called.
        /// </summary>
        [HideInInspector]
        public GameObject preference;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public PopupViewScript GetInstance()
        {
            // Once the popup exists, its component is looked up again and returned.
            if (preference != null)
            {
                PopupViewScript popup = preference.GetComponent<PopupViewScript>();
                return popup;
            }
            /* Create new instance */
            preference = Instantiate(PopupPrefab) as GameObject;
            // The popup is parented under this object, and its scale is reset to 1 so the parent
            // does not resize it.
            preference.transform.parent = transform;
            preference.transform.localScale = Vector3.one;
            PopupViewScript tool_popup = preference.GetComponent<PopupViewScript>();
            if (tool_popup != null)
            {
                tool_popup.PopupWidget = GetComponent<UIWidget>();
                // The background is passed on only together with the label, so without a label
                // neither is set.
                if (IngamePopupLabel != null)
                {
                    tool_popup.IngamePopupLabel = IngamePopupLabel;
                    tool_popup.IngamePopupBg = IngamePopupBg;
                }
            }
            return tool_popup;
        }

        void OnDestroy()
        {
            Instance = null;
        }
    }

}
