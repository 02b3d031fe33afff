/*
 * Renders one payment tab whose background fades in or out over a quarter second when its
 * selection changes. SetWidth resizes the tab and re-applies anchors so its children follow.
 */
using UnityEngine;
using DG.Tweening;

public class IAPTabItemScript : MonoBehaviour 
{
    private const float ALPHA_DURATION = 0.25f;

	public UISprite BtnTab;
	public UISprite Seperate1st;
	public UISprite Seperate2nd;
	public UILabel LblName;
	public bool IsLast;
	
	private UIWidget widget;
	private Color lblDefaultColor;

	void Awake()
	{
		widget = GetComponent<UIWidget>();
		lblDefaultColor = LblName.color;
	}

	public void SetLbl( string Lbl)
	{
		LblName.text = Lbl;
	}

	public void SetSelect(bool isSelected)
	{
        Seperate1st.alpha = 0;
		if(isSelected)
		{		
            LblName.color = Color.white;
            // The tween reads BtnTab.alpha when it starts, so a fade that begins mid-way continues
            // from the current value instead of jumping.
            DOTween.To(() => BtnTab.alpha, x => BtnTab.alpha = x, 1.0f, ALPHA_DURATION);
		}
		else
		{
            LblName.color = lblDefaultColor;
            DOTween.To(() => BtnTab.alpha, x => BtnTab.alpha = x, 0.0f, ALPHA_DURATION);
		}
	}

	public void ShowFirstSeperator(bool isShow)
	{
	}

	public void ShowSecondSeperator(bool isShow)
	{
	}

	public void SetWidth(int w)
	{
		widget.width = w;
		widget.ResetAndUpdateAnchors();
	}
}
