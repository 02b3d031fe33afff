/*
 * Shows one player's seat: the name, the formatted money and an avatar loaded by URL. It toggles
 * between the avatar and an empty-seat sprite, and between the player and Facebook info panels.
 * BettingChipForMe runs a short coroutine that spawns a chip under one parent, waits briefly, then
 * moves the chip to another parent and hands it to DialogHelper for the effect.
 */
using UnityEngine;
using System.Collections;
using Model.Helper;

namespace View
{
	public class XD_PlayerInfoViewScript : ViewScript
	{

		#region delegate

		#endregion

		#region variable

		public static XD_PlayerInfoViewScript Instance;

		[Header ("Info Player")]
		public UITexture Avatar;
		public UILabel lbl_UName;
		public UILabel lbl_Money;
		public UISprite spr_HightlightMe;
		public UISprite spr_sitDown;
		public GameObject obj_infoPlayer;
		public GameObject objScaleForMe;

		[Header ("Info Facebook")]
		public GameObject obj_infoFacebook;

		[Header ("Chip")]
		public GameObject ChipE;
		[Header ("Chip")]
		public GameObject ChipR;
		#endregion

		#region unity system

		void Awake ()
		{
			Instance = this;
		}
	
	
		// Use this for initialization
		void Start ()
		{
				
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
		#endregion

		#region function

		public void UpdateInfoPlayer (string userName, long money)
		{
			lbl_UName.text = userName;
			lbl_Money.text = MoneyHelper.FormatRelativelyWithoutUnit (money);
		}

		public void UpdateAvatarPlayer (string urlAvatar)
		{
			// Avatar is optional here and in the other avatar methods; when it is unassigned the
			// call does nothing.
			if (Avatar != null) {
					ImageLoadHelperTLMN.Instance.LoadFromCacheOrDownload (urlAvatar, Avatar);
			}
		}

		public void EnableAvatar_sprSitDown (bool isActive)
		{
			if (Avatar != null) {
				Avatar.gameObject.SetActive (isActive);
				
			}
			// The sit-down sprite is always set to the opposite of the avatar, and it is not
			// null-checked, so it must be assigned.
			spr_sitDown.gameObject.SetActive (!isActive);
		}

		public void deActiveAvatarWhenNotPlay (bool isAcitve)
		{
			if (Avatar != null) {
				if (isAcitve) {
					Avatar.alpha = 1;
				} else {
					Avatar.alpha = 0.5f;
				}
			}
		}

		public void EnalbleObjectInforPlayer_Facebook (bool isAcive)
		{
			// Both panels must be assigned; if either is missing, neither is toggled.
			if (obj_infoPlayer != null && obj_infoFacebook != null) {
				obj_infoPlayer.SetActive (isAcive);
				obj_infoFacebook.SetActive (!isAcive);
			}

		}

		#region test

		public void ScaleWhenPlayerIsMe ()
		{
			DialogHelper.TableEffect (objScaleForMe, new Vector3 (1.2f, 1.2f, 1.2f), false, .1f, null);
		}

		public void BettingChip (GameObject goParent)
		{
		}

		public void BettingChipForMe (GameObject goParent, GameObject oldParent, bool typeChip)
		{
			StartCoroutine (IEBettingChipForMeThread (goParent, oldParent, typeChip));
		}

		IEnumerator IEBettingChipForMeThread (GameObject goParent, GameObject oldParent, bool typeChip)
		{
			if (!isdestroyed) {
				GameObject goChip = null;

				// typeChip true picks the ChipE prefab, false picks ChipR.
				if (typeChip) {
					goChip = (GameObject)GameObject.Instantiate (ChipE, Vector3.zero, Quaternion.identity);
				} else {
					goChip = (GameObject)GameObject.Instantiate (ChipR, Vector3.zero, Quaternion.identity);
				}
				goChip.transform.parent = oldParent.transform;
				goChip.transform.localPosition = Vector3.zero;
				goChip.transform.localScale = Vector3.one;

				yield return new WaitForSeconds (0.05f);

				// The view may be destroyed during the 0.05 s wait, so the flag is checked again
				// before the chip or goParent is touched.
				if (isdestroyed) {
					yield break;
				}
				goChip.transform.parent = goParent.transform;
				goChip.transform.localScale = Vector3.one;
				DialogHelper.FeatureEffect (goChip, Vector3.zero, null, 0.3f);
			}
		}
		#endregion

		#endregion
	}
}
