using UnityEngine;

/// <summary>
/// This and related class implemented the view edge insets. The coodinates used in UniWebViewEdgeInsets is aligned with iOS naming convention. 
/// The reason for this is that we want to declare the insets in the iOS direction, together with "TOP" and "BOTTOM" in the class.
/// </summary>
/// <description>
/// This class is just a container used to pass the inset coordinates cross Unity and ObjC environment.
/// You should never use this directly. Please refer to the `UniWebView.EdgeInsets` instead.
/// See the documentation of the `EdgeInsets` for more information about the inset system.
/// </description>
[System.Serializable]
public class UniWebViewEdgeInsets {
	public int top;
	public int left;
	public int bottom;
	public int right;

	/// <summary>
	/// Constructs an `UniWebViewEdgeInsets` object from the given values.
	/// </summary>
	/// <param name="aTop">The inset value of the `UniWebView.EdgeInsets.Top` coodinate in the UniWebView and U3D coordinates.</param>
	/// <param name="aLeft">The inset value of the `UniWebView.EdgeInsets.Left` coodinate in the UniWebView and U3D coordinates.</param>
	/// <param name="aBottom">The inset value of the `UniWebView.EdgeInsets.Bottom` coodinate in the UniWebView and U3D coordinates.</param>
	/// <param name="aRight">The inset value of the `UniWebView.EdgeInsets.Right` coodinate in the UniWebView and U3D coordinates.</param>
	public UniWebViewEdgeInsets(int aTop, int aLeft, int aBottom, int aRight) {
		this.top = aTop;
		this.left = aLeft;
		this.bottom = aBottom;
		this.right = aRight;
	}

	public override int GetHashCode() {
		return (top + left + bottom + right).GetHashCode();
	}
	public override bool Equals(object obj) {
		if (obj == null || GetType() != obj.GetType()) {
			return false;
		}
		
		UniWebViewEdgeInsets inset = ((UniWebViewEdgeInsets)(obj));
		return top == inset.top && left == inset.left &&
			bottom == inset.bottom && right == inset.right;
		
	}
	public static bool operator ==(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		return object.Equals(inset1, inset2);
	}

	public static bool operator !=(UniWebViewEdgeInsets inset1, UniWebViewEdgeInsets inset2) {
		return !object.Equals(inset1, inset2);
	}
}
