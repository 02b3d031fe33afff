/*
 * Shows result overlays for two card games. ShowEffect fades in a panel with cards and a rank
 * name, either centred for the local player or at a given world position. ShowEffectLiengHighRank
 * runs a coroutine that fills a second panel, shows it for two seconds and fades it out. Other
 * code reaches the view through the static Instance, which Awake sets and OnDestroy clears.
 */
using System;
using UnityEngine;
using System.Collections;
using Model.Object;
using Service.ObjectService;

public class GaogaeSpecialRankViewScript : MonoBehaviour
{

	public static GaogaeSpecialRankViewScript Instance;

	public UnityEngine.GameObject ContainerGaogae;
	public UnityEngine.GameObject ContainerLieng;
	public UITexture GaogaeEffect;
	public UITexture LiengEffect;
	public UILabel RankName;
	public UISprite[] ShowResultCards;





	//Lieng

	public enum RANK_LIENG
	{
		ANH,
		LIENG,
		SAP

	}



	public UISprite LiengBackground;
	public UISprite LiengFooter;
	public UILabel LiengRankName;
	public UISprite[] HighRankLieng;

	UnityEngine.Color[] ListColorLieng = new Color[]
	{
		new Color(0, 0.34F, 0.62F),
		new Color(0.59F, 0, 0.5F),
		new Color(0.64F, 0, 0)
	};

	void Awake ()
	{
		Instance = this;
	}

	void Start ()
	{
	}

	void Update ()
	{
	}

	public void ShowEffect (string gameid, Card[] cards, string rankname, bool is_me, bool isshow, Vector3 pos)
	{
		UITexture effect = null;
		effect = GaogaeEffect;

		// The local player's panel sits at the parent's origin at 1.5 scale; anyone else's panel
		// is placed at pos in world space at 0.6 scale.
		if (is_me) {
			effect.transform.localPosition = Vector3.zero;
			effect.transform.localScale = Vector3.one * 1.5F;
		} else {
			effect.transform.position = pos;
			effect.transform.localScale = Vector3.one * 0.6F;
		}

		// The texture and its container both fade over 0.3 seconds, to 1 when isshow is true and
		// to 0 otherwise.
		TweenAlpha.Begin (effect.gameObject, 0.3F, (isshow == true) ? 1 : 0);
		TweenAlpha.Begin (ContainerGaogae, 0.3F, (isshow == true) ? 1 : 0);

		// Fills only as many slots as both arrays have, so five sprites and three cards leave the
		// last two sprites untouched.
		for (int i =0; i< ShowResultCards.Length && i < cards.Length; i++) {
			CardHelper.SetCardData (ShowResultCards [i], cards [i].SourceCard);
		}
		RankName.text = rankname;
	}

	public void ShowEffectLiengHighRank (RANK_LIENG rank, int[] cards, string rank_name)
	{
		StartCoroutine (ShowEffectLiengHighRankThread (rank, cards, rank_name));
	}

	IEnumerator ShowEffectLiengHighRankThread (RANK_LIENG rank, int[] cards, string rank_name)
	{
		TweenAlpha.Begin (ContainerLieng, 0.1F, 1);
		LiengRankName.text = rank_name;
		for (int i = 0; i < HighRankLieng.Length && i < cards.Length; i++) {
			CardHelper.SetCardData (HighRankLieng [i], cards [i]);
		}

		// Sprite names come from the enum name in lower case, so SAP gives sap_effect_bg and
		// sap_effect_footer.
		LiengBackground.spriteName = rank.ToString ().ToLower () + "_effect_bg";
		LiengFooter.spriteName = rank.ToString ().ToLower () + "_effect_footer";
		yield return new WaitForSeconds (2);
		TweenAlpha.Begin (ContainerLieng, 0.1F, 0);
	    
	}

	void OnDestroy ()
	{
		Instance = null;
	}


}
