/*
 * Shows one exchange-rate row with payment, silver and gold labels, a new-marker and a bonus
 * badge. The caller fills the public labels directly and uses GetHeight to space the rows.
 */
using UnityEngine;

public class ItemRatioScript : MonoBehaviour
{
	public GameObject BG;
	public UILabel		LblPay;
	public UILabel		LblSilver;
	public UILabel		LblGold;
	public GameObject	ImgNew;
	public GameObject	ImgBonus;
	public UILabel		LblBonus;
	public UILabel LblCoin;
	public UISprite ImgCoin;

	private UIWidget	widget;

	void Awake()
	{
		widget = GetComponent<UIWidget>();
	}

	public int GetHeight()
	{
		return widget.height;
	}

	public void SetBonus(int type, string bonus){
		// The badge container is enabled before the type switch, so an unmatched type still shows
		// an empty badge.
		ImgBonus.SetActive(true);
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
