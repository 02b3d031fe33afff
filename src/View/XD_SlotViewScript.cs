/*
 * Holds references to three slot buttons assigned in the editor and registers the most recently
 * awakened instance as the static Instance; it adds no behaviour of its own.
 */
using UnityEngine;

namespace View
{
	public class XD_SlotViewScript : ViewScript
	{
		#region delegate

		#endregion

		#region variable
		public static XD_SlotViewScript Instance;

		[Header ("Button hủy cửa khi làm cái")]
		public GameObject button_Cancel;

		[Header ("Button hủy cửa khi làm cái")]
		public GameObject but_BuySlot;

		[Header ("Button hủy cửa khi làm cái")]
		public GameObject button_PlayerBuySlot;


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

		#endregion

	}
}
