/*
 * Displays one avatar entry in a scrolling list, with a name label, a background sized by
 * SetItemBound, and accessors for its widget's size and alpha. Awake caches the widget and
 * drag-scroll components, so the methods that use them depend on Awake having run. SetScrollView
 * ties dragging on this item to the list's scroll view.
 */
using UnityEngine;

namespace View {
    public class AvatarItemScript : ViewScript {

        public UITexture Avatar;

        public UILabel LblName;
        public UISprite RoundCircle;
        public UISprite BGItem;

        public int State;

        private string uname;
        public string UName {
            get {
                return uname;
            }
            set {
                uname = value;
            }
        }

        private string displayName;
        public string DisplayName {
            get {
                return displayName;
            }
            set {
                displayName = value;
                // Setting DisplayName also updates the label, whereas UName only stores the value.
                LblName.text = value;
            }
        }

        private UIWidget widget;
        private UIDragScrollView dragScrollView;

        // Use this for initialization
        void Awake() {
            widget = this.GetComponent<UIWidget>();
            dragScrollView = this.GetComponent<UIDragScrollView>();
        }

        public void SetAlpha(float alpha) {
            widget.alpha = alpha;
        }

        public void LoadAvatar(string url) {
        }

        public void SetScrollView(UIScrollView scrollV) {
            dragScrollView.scrollView = scrollV;
        }

        public int GetHeight() {
            return widget.height;
        }

        public int GetWidth() {
            return widget.width;
        }

        public void SetItemBound(int w, int h) {
            BGItem.width = w;
            BGItem.height = h;
        }
    }
}
