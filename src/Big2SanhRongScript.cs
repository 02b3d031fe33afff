/*
 * Shows a thirteen-card effect by copying sprite names onto its card sprites, and logs an error
 * unless exactly thirteen names arrive.
 */
using UnityEngine;

public class Big2SanhRongScript : MonoBehaviour {

	public UISprite[] cards;


	void Awake () {
	

	}

	void Start () {
	}

	public void AddCardToEffect(string[] spritenames){
		if(spritenames != null && spritenames.Length == 13){
			for (int i = 0; i< cards.Length; i++) {
				cards[i].spriteName = spritenames[i];
			}
		}else{
			Debug.LogError("Effect SanhRong Big2: Source card doesn't contains 13 cards.");
		}
	}
}
