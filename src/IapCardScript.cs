/*
 * Displays one payment card: an amount label and up to two reward items, each with a gold or
 * silver icon, plus an optional bonus badge. It also holds url, TypeCoin and ProviderID for the
 * caller to read back. The setters only write widgets or fields, so the order of calls is up to
 * the caller. GetHeight and SetScrollView support stacking cards in a list that can be dragged.
 */
using UnityEngine;

public class IapCardScript : MonoBehaviour
{
	public GameObject BG;
	public UILabel Lbl;
	public UILabel LblFirst;
	public UILabel LblSecond;
	public UISprite ItemFirst;
	public UISprite ItemSecond;
	public UISprite IconFirst;
	public UISprite IconSecond;

	public GameObject Bonus;
	public UILabel LblBonus;
	public UILabel LblCoin;
	public UISprite ImgCoin;

	public string url;

	private UIWidget widget;
	[HideInInspector]
	public int TypeCoin;

	public string ProviderID;

	void Awake()
	{
		// Cached for GetHeight, which needs Awake to have run first.
		widget = GetComponent<UIWidget>();
	}

	public void SetMoney(string money)
	{
		Lbl.text = money;
	}

	public void SetFirstItemText(string first)
	{
		LblFirst.text = first;
	}

	public void SetSecondItemText(string second)
	{
		LblSecond.text = second;
	}

	public void SetFirstItemGoldOrSilver(bool isGold)
	{
		if(isGold){
			IconFirst.spriteName = "icon_tienvang64";
		}else{
			IconFirst.spriteName = "icon_tienbac64";
		}
	}

	public void SetSecondItemGoldOrSilver(bool isGold)
	{
		if(isGold){
			IconSecond.spriteName = "icon_tienvang64";
		}else{
			IconSecond.spriteName = "icon_tienbac64";
		}
	}

	public void ShowFirstItem(bool isShow)
	{
		ItemFirst.gameObject.SetActive(isShow);
	}

	public void ShowSecondItem(bool isShow)
	{
		ItemSecond.gameObject.SetActive(isShow);
	}

	public int GetHeight()
	{
		return widget.height;
	}

	public void HideBackGround(bool isHiding)
	{
		// BG's active state is taken straight from the argument, so passing true activates BG.
		BG.SetActive(isHiding);
	}

	public void SetScrollView(UIScrollView scrollView)
	{
		GetComponent<UIDragScrollView>().scrollView = scrollView;
	}

	/// <summary>
	/// Uses the same badge rules as the billing row: type 0 gives "+5%", and types 1 or 2 give "+5"
	/// with a silver or gold coin.
	/// </summary>
	public void SetBonus(int type, string bonus){
		Bonus.SetActive(true);
		switch(type){
		case 0://% gold
			LblBonus.gameObject.SetActive(true);
			LblBonus.text = "+"+bonus+"%";
			break;
		case 1://silver
			LblCoin.gameObject.SetActive(true);
			LblCoin.text = "+"+bonus;
			ImgCoin.gameObject.SetActive(true);
			ImgCoin.spriteName = "icon_tienbac64";
			break;
		case 2://gold
			LblCoin.gameObject.SetActive(true);
			LblCoin.text = "+"+bonus;
			ImgCoin.gameObject.SetActive(true);
			ImgCoin.spriteName = "icon_tienvang64";
			break;
		}
	}

	public void setUrl(string _url){
		url = _url;
	}
}
