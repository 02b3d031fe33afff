/*
 * Shows one payment-provider tab. SetData writes the name and passes the logo URL to the image
 * loader for TxtLogo. SetActive swaps between the selected and normal sprites.
 */
using UnityEngine;

public class ProviderTabItemScript : MonoBehaviour 
{
	public UILabel LblName;
	public UITexture TxtLogo;

	private UISprite sprite;
	private string providerID;
	
	void Awake()
	{
		// The tab's own sprite serves as both the selection background and the height source.
		sprite = GetComponent<UISprite>();
	}

	public void SetActive(bool isActive)
	{
		if(isActive){
			sprite.spriteName = "btn_lobby_purchase_provider_selected";
		}else{
			sprite.spriteName = "btn_lobby_purchase_provider";
		}
	}

	public void SetData(string name, string logoURL)
	{
		LblName.text = name;

		Debug.Log("logoURL: "+logoURL);
		ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload(
			logoURL, TxtLogo, null, false, null);
	}

	public void SetScrollView(UIScrollView scrollView)
	{
		GetComponent<UIDragScrollView>().scrollView = scrollView;
	}

	public int GetHeight()
	{
		return sprite.height;
	}

	public string ProviderID 
	{
		get{ return providerID; }
		set{ providerID = value; }
	}
}
