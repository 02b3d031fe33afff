/*
 * Drives the table's action and banker buttons and the two money labels. Callers pass a dictionary
 * holding a list index and a state, and both update methods map that state onto one shared helper
 * that sets sprite alpha, collider and active flag. The money methods format a long through
 * MoneyHelper and write it to the matching label.
 */
using UnityEngine;
using System.Collections.Generic;
using Model.Helper;

namespace View
{
	public class XD_ButtonMangerViewScript : ViewScript
	{

		#region delegate

		#endregion

		#region variable

		public static XD_ButtonMangerViewScript Instance;

		[Header ("My Money")]
		[Header ("History")]
		public UILabel lbl_myMoney;

		[Header ("History")]
		[Header ("My Money")]
		public UILabel lbl_betMoney;

		[Header ("Button Action")]
		public List<GameObject> lstButtonAction = new List<GameObject> ();

		[Header ("Button khi làm cái")]
		public List<GameObject> lstButtonBanker = new List<GameObject> ();

		[Header ("Type Chip")]
		public List<GameObject> lstChip = new List<GameObject> ();

	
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

		/// <summary>
		/// state == 0 : can use button
		/// state == 1 : stop on button
		/// state == 2 : ddisable button
		/// </summary>
		public void UpdateStateButtonAction (Dictionary<string,object> param)
		{
			// Both values must be boxed ints: a missing key or a boxed long throws, and button
			// must be a valid index into lstButtonAction.
			int button = (int)param ["button"];
			int state = (int)param ["state"];

			// Any state other than 0, 1 or 2 leaves the button untouched.
			switch (state) {
			case 0:
				De_EnableButton (lstButtonAction [button].gameObject, 1, true, true);
				break;
			case 1:
				De_EnableButton (lstButtonAction [button].gameObject, 0.4f, false, true);
				break;
			case 2:
				De_EnableButton (lstButtonAction [button].gameObject, 1, false, false);
				break;
			}
		}

		/// <summary>
		/// Uses the same state mapping as UpdateStateButtonAction, applied to lstButtonBanker; for
		/// example state 1 leaves the button visible at 0.4 alpha with its collider off, so it
		/// ignores clicks.
		/// </summary>
		public void UpdateStateButtonNhaCai (Dictionary<string,object> param)
		{
			int button = (int)param ["button"];
			int state = (int)param ["state"];
		
			switch (state) {
			case 0:
				De_EnableButton (lstButtonBanker [button].gameObject, 1, true, true);
				break;
			case 1:
				De_EnableButton (lstButtonBanker [button].gameObject, 0.4f, false, true);
				break;
			case 2:
				De_EnableButton (lstButtonBanker [button].gameObject, 1, false, false);
				break;
			}
		}


		/// <summary>
		/// The button must carry both a UISprite and a BoxCollider, otherwise GetComponent returns
		/// null and the assignment throws.
		/// </summary>
		void De_EnableButton (GameObject button, float alPha, bool isBox, bool isActive)
		{
			button.GetComponent<UISprite> ().alpha = alPha;
			button.GetComponent<BoxCollider> ().enabled = isBox;
			button.gameObject.SetActive (isActive);
		}

		public void UpdateSpriteChip (Dictionary<string,object> param)
		{
			int index = (int)param ["index"];
			long value = (long)param ["value"];

			lstChip [index].GetComponent<UISprite> ().spriteName = string.Empty;
		}

		public void UpdateBettingInfor (long betMoney)
		{
			lbl_betMoney.text = Model.Helper.MoneyHelper.FormatRelativelyWithoutUnit (betMoney);
		}

		public void UpdateMyMoney (long myMoney)
		{
			lbl_myMoney.text = Model.Helper.MoneyHelper.FormatRelativelyWithoutUnit (myMoney);
		}
		#endregion

	}
}
