/*
 * Shows one leaderboard entry. Setting DisplayName also writes the name label, while UName is only
 * stored so the caller can identify the player.
 */
using UnityEngine;
using View;

namespace View
{
	public class TopItemScript : ViewScript {

		public UITexture Avatar;
		public UISprite Background;
		public UISprite TopSeperate;
		public UISprite BottomSeperate;
		public UILabel LblName;
		public UILabel LblTopMoney;

		private string playerName;
		private string displayName;

		private UIWidget widget;

		public string UName
		{
          get {return playerName;}
          set{playerName = value;}
		}

		public string DisplayName
		{
          get {return displayName;}
          set{
				displayName = value;
				LblName.text = displayName;
			}
		}

		void Awake()
		{
			widget = GetComponent<UIWidget>();
		}

		#region utility

		public void SetAlpha(float alpha)
		{
			// Alpha is set on the root widget rather than on each label, so one call fades the
			// whole entry.
			widget.alpha = alpha;
		}

		public void SetMoney(string money)
		{
			LblTopMoney.text = money;
		}

		public int GetHeight()
		{
			return widget.height;
		}

		#endregion
	}
}
