/*
 * Holds the seat and slot views of the table and breaks a money amount into chip denominations.
 * Both ConvertToSmallerCoin overloads use a greedy split, taking as many of the largest
 * denomination as fit and carrying the remainder down. The overload without a levels argument uses
 * arrMoney and also records the total number of chips in CountChip. MappingChip fills the two
 * lookups from denomination to chip sprite name.
 */
using View;
using UnityEngine;
using System.Collections.Generic;
using Model.Helper;

namespace View
{
	public class XD_Player_SlotMangerViewScript : ViewScript
	{
		#region delegate
		
		#endregion

		#region variable
		public static XD_Player_SlotMangerViewScript Instance;

		public GameObject ChipE;
		public GameObject ChipR;
		public GameObject gObjChip;

		[HideInInspector]
		public long CountChip;
		
		[Header ("List Players")]
		public List<XD_PlayerInfoViewScript> Players = new List<XD_PlayerInfoViewScript> ();
		public List<GameObject> playerViews = new List<GameObject> ();
		
		[Header ("List Slots")]
		public List<XD_SlotViewScript> Slots = new List<XD_SlotViewScript> ();

		/// <summary>
		/// Denominations are in ascending order, and the greedy loops walk the array from the end,
		/// so the order matters.
		/// </summary>
		long[] arrMoney = new long[]{ 1, 2, 5, 10, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000, 2000000, 5000000, 10000000, 20000000, 50000000, 100000000, 200000000, 500000000, 1000000000, 2000000000, 5000000000, 10000000000, 20000000000, 50000000000, 100000000000, 200000000000, 500000000000 };

		/// <summary>
		/// Maps a denomination to the sprite name of its E-type chip; dicChipR does the same for
		/// R-type chips from 1,000,000 up.
		/// </summary>
		[HideInInspector]
		public Dictionary<long,string> dicChipE = new Dictionary<long, string> ();

		[HideInInspector]
		public Dictionary<long,string> dicChipR = new Dictionary<long, string> ();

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
		/// levels must be ascending and must not contain zero, which would divide by zero. For
		/// levels 1, 2, 5, 10, 50 and money 67 the result is 50:1, 10:1, 5:1, 2:1. Zero or negative
		/// money yields an empty dictionary because no quotient is positive.
		/// </summary>
		public Dictionary<long,long> ConvertToSmallerCoin (long[] levels, long money)
		{
			Dictionary<long,long> result = new Dictionary<long, long> ();
			
			long moneyRemaining = money;
			
			for (int i = levels.Length - 1; i >= 0; i--) {
				if (moneyRemaining / levels [i] > 0) {
					result.Add (levels [i], moneyRemaining / levels [i]);
					moneyRemaining = moneyRemaining % levels [i];
				}
			}
			
			return result;
		}

		/// <summary>
		/// Both maps are filled with Add, so a second call throws on the first duplicate key.
		/// </summary>
		void MappingChip ()
		{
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

		public Dictionary<long,long> ConvertToSmallerCoin (long money)
		{
			Dictionary<long, long> result = new Dictionary<long, long> ();
			Dictionary<long, long> resultSort = new Dictionary<long, long> ();
			
			long moneyRemaining = money;
			CountChip = 0;
			for (int i = arrMoney.Length - 1; i >= 0; i--) {
				if (moneyRemaining / arrMoney [i] > 0) {
					result.Add (arrMoney [i], moneyRemaining / arrMoney [i]);
					// Adds each denomination's count, so 67 gives CountChip 4 (one each of 50, 10,
					// 5 and 2).
					CountChip += moneyRemaining / arrMoney [i];
					Debug.Log (arrMoney [i] + " - " + moneyRemaining / arrMoney [i]);
					
					moneyRemaining = moneyRemaining % arrMoney [i];
				}
			}
			
			// Copies the found entries into resultSort in ascending denomination order.
			for (int i = 0; i < arrMoney.Length; i++) {
				if (result.ContainsKey (arrMoney [i])) {
					resultSort.Add (arrMoney [i], result [arrMoney [i]]);
				}
			}
			
			
			return result;
		}
	

		#endregion

	}
}
