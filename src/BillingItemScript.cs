/*
 * Drives one purchase-package row: the caller stores ProductID, picks a gold or silver icon and
 * may add a bonus badge. After placing the row, it calls ResetAndUpdateAnchor so the background,
 * amount label, button and separators re-snap to it.
 */
using UnityEngine;

public class BillingItemScript : MonoBehaviour
{

	public UISprite BackGround;
	public UISprite Icon;
	public UILabel LblMoney;

	public UIButton BtnPurchase;

	public UILabel LblBtn;

	private UIWidget widget;

	public GameObject Bonus;
	public UILabel LblBonus;
	public UILabel LblCoin;
	public UISprite ImgCoin;

	public UISprite SeperatorTop;
	public UISprite SeperatorBottom;

	[HideInInspector]
	public string ProductID;

	void Awake()
	{
		// GetHeight reads this cached widget, so calling it before Awake throws a null reference.
		widget = GetComponent<UIWidget>();
	}

	public int GetHeight()
	{
		return widget.height;
	}

	public void ResetAndUpdateAnchor()
	{
		BackGround.ResetAndUpdateAnchors();
		LblMoney.ResetAndUpdateAnchors();
		BtnPurchase.GetComponent<UIWidget>().ResetAndUpdateAnchors();
		SeperatorTop.ResetAndUpdateAnchors();
		SeperatorBottom.ResetAndUpdateAnchors();
	}

	public void SetIcon(bool isGold)
	{
		if(isGold){
			Icon.spriteName = "icon_lobby_purchase_money";
		}else{
			Icon.spriteName = "money_silver_1";
		}
	}
	/// <summary>
	/// Type 0 shows a percentage, so a bonus of "10" becomes "+10%". Types 1 and 2 show "+10"
	/// beside a silver or gold coin. Any other type shows only the empty Bonus container, since
	/// nothing here deactivates objects.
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
}
