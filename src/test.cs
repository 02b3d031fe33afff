/*
 * Test bench for the chip animation and a Spine clip. On Start it collects the children into
 * lstEff and fills the denomination-to-sprite maps. CLickChip reads a number from the input and
 * splits it greedily into denominations in ascending order, counting chips in CountChip.
 * ShowEffectChip then spawns each chip at Begin and tweens it into a stack under End. Click
 * enables the skeleton and sets its animation, and IEEffect plays the children's scale tweens in
 * sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class test : MonoBehaviour
{
	public SkeletonAnimation skeletion;
	public  GameObject ChipE;
	public  GameObject ChipR;
	public GameObject Begin;
	public GameObject End;

	public GameObject gObjChip;

	public UILabel lblMoney;
	long CountChip;

	public List<GameObject> lstEff = new List<GameObject> ();


	#region variable

	long[] arrMoney = new long[]{ 1, 2, 5, 10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000, 2000000, 5000000, 10000000, 20000000, 50000000, 100000000, 200000000, 500000000, 1000000000, 2000000000, 5000000000, 10000000000, 20000000000, 50000000000, 100000000000, 200000000000, 500000000000 };
	Dictionary<long,string> dicChipE = new Dictionary<long, string> ();

	Dictionary<long,string> dicChipR = new Dictionary<long, string> ();

	void Start ()
	{
		// Every direct child must have a TweenScale, since IEEffect fetches one from each without
		// a null check.
		for (int i = 0; i < transform.childCount; i++) {
			lstEff.Add (transform.GetChild (i).gameObject);
		}

		dicChipE.Add (1, "1");
		dicChipE.Add (2, "2");
		dicChipE.Add (5, "5");
		dicChipE.Add (10, "10");
		dicChipE.Add (20, "20");
		dicChipE.Add (50, "50");
		dicChipE.Add (100, "100");
		dicChipE.Add (200, "200");
		dicChipE.Add (500, "500");
		dicChipE.Add (1000, "1K");
		dicChipE.Add (2000, "2K");
		dicChipE.Add (5000, "5K");
		dicChipE.Add (10000, "10K");
		dicChipE.Add (20000, "20K");
		dicChipE.Add (50000, "50K");
		dicChipE.Add (100000, "100K");
		dicChipE.Add (200000, "200K");
		dicChipE.Add (500000, "500K");
		dicChipE.Add (1000000, "1M");
		dicChipE.Add (2000000, "2M");
		dicChipE.Add (5000000, "5M");
		dicChipE.Add (10000000, "10M");
		dicChipE.Add (20000000, "20M");
		dicChipE.Add (50000000, "50M");
		dicChipE.Add (100000000, "100M");
		dicChipE.Add (200000000, "200M");
		dicChipE.Add (500000000, "500M");
		dicChipE.Add (1000000000, "1B");
		dicChipE.Add (2000000000, "2B");
		dicChipE.Add (5000000000, "5B");
		dicChipE.Add (10000000000, "10B");
		dicChipE.Add (20000000000, "20B");
		dicChipE.Add (50000000000, "50B");

		dicChipR.Add (1000000, "1MR");
		dicChipR.Add (2000000, "2MR");
		dicChipR.Add (5000000, "5MR");
		dicChipR.Add (10000000, "10MR");
		dicChipR.Add (20000000, "20MR");
		dicChipR.Add (50000000, "50MR");
		dicChipR.Add (100000000, "100MR");
		dicChipR.Add (200000000, "200MR");
		dicChipR.Add (500000000, "500MR");
		dicChipR.Add (1000000000, "1BR");
		dicChipR.Add (2000000000, "2BR");
		dicChipR.Add (5000000000, "5BR");
		dicChipR.Add (10000000000, "10BR");
		dicChipR.Add (20000000000, "20BR");
		dicChipR.Add (50000000000, "50BR");
		dicChipR.Add (100000000000, "100BR");
		dicChipR.Add (200000000000, "200BR");
		dicChipR.Add (500000000000, "500BR");

	}

	void Update ()
	{
	}

	#endregion

	public void Click ()
	{
		skeletion.enabled = true;
		Debug.LogError ("isActiveAndEnabled : " + skeletion.isActiveAndEnabled);
		Debug.LogError ("STATE : " + skeletion.state);

		skeletion.AnimationName = "animation";

		skeletion.skeletonDataAsset.Reset ();

		skeletion.skeletonDataAsset.toAnimation [0] = "animation";

	}

	/// <summary>
	/// Each step plays child i, waits 0.05 s and starts child i+1, so the loop stops one short of
	/// the end; with three children it plays 0, then 1, then 1 again, then 2.
	/// </summary>
	IEnumerator IEEffect ()
	{
		for (int i = 0; i < lstEff.Count - 1; i++) {
			lstEff [i].GetComponent<TweenScale> ().PlayForward ();

			yield return new WaitForSeconds (0.05f);
			if (i < lstEff.Count - 1) {
				lstEff [i + 1].GetComponent<TweenScale> ().PlayForward ();
			}
		}
	}

	public void CLickChip ()
	{
		// Non-numeric input throws FormatException before any chip is made.
		long a = long.Parse (lblMoney.GetComponent<UIInput> ().value);
		Dictionary<long,long> b = ConvertToSmallerCoin (arrMoney, a);

		StartCoroutine (ShowEffectChip (b));

	}

	/// <summary>
	/// Unlike the view's version, this returns resultSort, so callers enumerate denominations
	/// smallest first; 67 gives 2:1, 5:1, 10:1, 50:1 and CountChip 4.
	/// </summary>
	public Dictionary<long,long> ConvertToSmallerCoin (long[] levels, long money)
	{
		Dictionary<long,long> result = new Dictionary<long, long> ();
		Dictionary<long,long> resultSort = new Dictionary<long, long> ();

		long moneyRemaining = money;
		CountChip = 0;
		for (int i = levels.Length - 1; i >= 0; i--) {
			if (moneyRemaining / levels [i] > 0) {
				result.Add (levels [i], moneyRemaining / levels [i]);
				Debug.Log (levels [i] + " - " + moneyRemaining / levels [i]);
				CountChip += moneyRemaining / levels [i];
				moneyRemaining = moneyRemaining % levels [i];
			}
		}

		for (int i = 0; i < levels.Length; i++) {
			if (result.ContainsKey (levels [i])) {
				resultSort.Add (levels [i], result [levels [i]]);
			}
		}


		return resultSort;
	}

	IEnumerator ShowEffectChip (Dictionary<long,long> param)
	{
		List<GameObject> lstObj = new List<GameObject> ();

		float posY = 0;

		bool isR = false;

		int temp = 0;

		foreach (long key in param.Keys) {
			long count = param [key];

			for (int i = 0; i < count; i++) {
				// chip
				if (CountChip <= 4) {
					if (key >= 100000000000) {
						gObjChip = (GameObject)GameObject.Instantiate (ChipR, Vector3.zero, Quaternion.identity);
						gObjChip.GetComponent<UISprite> ().spriteName = dicChipR [key];
						isR = true;
					} else {
						gObjChip = (GameObject)GameObject.Instantiate (ChipE, Vector3.zero, Quaternion.identity);
						gObjChip.GetComponent<UISprite> ().spriteName = dicChipE [key];
						isR = false;
					}
				} else {
					if (key >= 1000000) {
						gObjChip = (GameObject)GameObject.Instantiate (ChipR, Vector3.zero, Quaternion.identity);
						gObjChip.GetComponent<UISprite> ().spriteName = dicChipR [key];
						isR = true;
					} else {
						gObjChip = (GameObject)GameObject.Instantiate (ChipE, Vector3.zero, Quaternion.identity);
						gObjChip.GetComponent<UISprite> ().spriteName = dicChipE [key];
						isR = false;
					}
				}


				// Setting parent keeps the world position, so parenting to Begin at local zero and
				// then moving under End leaves the chip at Begin's spot in End's space, which is
				// where DOLocalMove animates from.
				gObjChip.transform.parent = Begin.transform;
				gObjChip.transform.localScale = Vector3.one;
				gObjChip.transform.localPosition = Vector3.zero;

				gObjChip.GetComponentInChildren<UILabel> ().text = string.Empty;
				lstObj.Add (gObjChip);
				gObjChip.transform.parent = End.transform;


				// R chips stack in a column at x 50 using posY, which only R chips advance; E
				// chips stack at x 0 using temp, which every chip advances. For E, E, R the
				// targets are (0,0), (0,4) and (50,0).
				Vector3 vec = new Vector3 ();
				if (isR) {
					vec = new Vector3 (50, posY, 0);
				} else {
					vec = new Vector3 (0, temp * 4, 0);
				}

				temp++;

				gObjChip.transform.DOLocalMove (vec, 0.3f);

				if (isR) {
					posY += 4;
				}
				// Staggers chips by 0.05 s each, plus another 0.05 s between denominations.
				yield return new WaitForSeconds (0.05f);
			}
			yield return new WaitForSeconds (0.05f);
		}

		yield return new WaitForSeconds (0.05f);

		// Only the list is cleared; the spawned chips stay in the scene under End.
		lstObj.Clear ();

	}

}
