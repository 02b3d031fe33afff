/*
 * Lines up one top-up history row with a table header. UpdateAnchor stretches the row across the
 * header background and each label across its header column. SetScrollView lets dragging the row
 * scroll the list, and GetHeight gives the spacing for stacking rows.
 */
using UnityEngine;

public class HistoryItemScript : MonoBehaviour 
{
	public UILabel LblTime;
	public UILabel LblType;
	public UILabel LblPrice;
	public UILabel LblCash;
	public GameObject obj_Bonus;

	public UILabel lbl_Gold;
	public UILabel lbl_Silver;

	private UIWidget widget;

	void Awake()
	{
		widget = GetComponent<UIWidget>();
	}

	public void UpdateAnchor(Transform titleBg,
		Transform time ,Transform type ,Transform price,Transform cash)
	{
		
		// An anchor relative of 0 binds to the target's left or bottom edge and 1 binds to its
		// right or top edge, so each element spans exactly its target. The row is re-anchored
		// first because the labels' vertical anchors point at the row itself.
		widget.leftAnchor.target = titleBg;
		widget.leftAnchor.relative = 0;
		widget.rightAnchor.target = titleBg;
		widget.rightAnchor.relative = 1;
		widget.ResetAndUpdateAnchors();
		
		LblTime.leftAnchor.target = time;
		LblTime.leftAnchor.relative = 0;
		LblTime.rightAnchor.target = time;
		LblTime.rightAnchor.relative = 1;
		LblTime.bottomAnchor.target = transform;
		LblTime.bottomAnchor.relative = 0;
		LblTime.topAnchor.target = transform;
		LblTime.topAnchor.relative = 1;
		LblTime.ResetAndUpdateAnchors();
		
		LblType.leftAnchor.target = type;
		LblType.leftAnchor.relative = 0;
		LblType.rightAnchor.target = type;
		LblType.rightAnchor.relative = 1;
		LblType.bottomAnchor.target = transform;
		LblType.bottomAnchor.relative = 0;
		LblType.topAnchor.target = transform;
		LblType.topAnchor.relative = 1;
		LblType.ResetAndUpdateAnchors();
		
		LblPrice.leftAnchor.target = price;
		LblPrice.leftAnchor.relative = 0;
		LblPrice.rightAnchor.target = price;
		LblPrice.rightAnchor.relative = 1;
		LblPrice.bottomAnchor.target = transform;
		LblPrice.bottomAnchor.relative = 0;
		LblPrice.topAnchor.target = transform;
		LblPrice.topAnchor.relative = 1;
		LblPrice.ResetAndUpdateAnchors();
		
		LblCash.leftAnchor.target = cash;
		LblCash.leftAnchor.relative = 0;
		LblCash.rightAnchor.target = cash;
		LblCash.rightAnchor.relative = 1;
		LblCash.bottomAnchor.target = transform;
		LblCash.bottomAnchor.relative = 0;
		LblCash.topAnchor.target = transform;
		LblCash.topAnchor.relative = 1;
		LblCash.ResetAndUpdateAnchors();
	}

	public void SetScrollView(UIScrollView scrollView)
	{
		GetComponent<UIDragScrollView>().scrollView = scrollView;
	}

	public int GetHeight()
	{
		return widget.height;
	}

	public void NapTien_Click()
	{
	}
}
