/*
 * Lists the magic tools that can be bought and runs their purchase through a PowerUpControler.
 * SendGME1 asks for the list, and ReceiveGME1 builds one item per tool. ClickItemPowerUp saves the
 * tool id, price and clicked item in fields, then opens a confirm popup whose OK runs OKBuyItem
 * and sends GME2. ReceiveGME2 then updates balances and the clicked item's Buy marker, so those
 * three fields tie a click to its response.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Controller;
using GameProtocol.GME;
using Model.Helper;
using Model.Object;
using UnityEngine;
using Utilities;

namespace View
{
	public class PowerUpViewScript : ViewScript
	{
		public UIScrollView scrollView;

		public UITable tableMagic;

		public GameObject prf_magicItem;

		private MagicGiftView magicView;

		public PopupViewScript PopUp;

		private string toolID;

		private long price;

		private GameObject sender;

		public GameObject ObjProfile;

		private IEnumerator ienu;

		private IEnumeratorS ienus1;

		// Use this for initialization
		private void Start()
		{
			// Creates the controller and binds it to this view; the controller's results reach
			// ReceiveGME1 and ReceiveGME2 as registered updaters.
			Controller = new PowerUpControler();
			Controller.StartController(this);

			RegisterUpdater(ReceiveGME1);
			RegisterUpdater(this.ReceiveGME2);
		}

		// Update is called once per frame
		private void Update()
		{
			base.Update();
		}

		public void SendGME1()
		{
			Controller.OnHandleEvent("SendGME1", null);
		}

		private void ReceiveGME1(Dictionary<string, object> param)
		{
			// Expects a MagicTool array under magicTool; creation runs as a view script, and end
			// fires once it finishes.
			MagicTool[] magictool = (MagicTool[])param["magicTool"];

			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			ienu = IECreateItemMagic(magictool, end);
			var ienus1 = new IEnumeratorS(ienu, end);
			RunViewScript(ienus1);
		}

		/// <summary>
		/// Builds items only while the table has no children, so a second list response neither
		/// duplicates nor refreshes them. The Buy child is hidden for Status 0 and otherwise shown
		/// fully opaque. After a 0.2 second wait the scroll view is pinned to the top, then
		/// end.OnEnd is called.
		/// </summary>
		private IEnumerator IECreateItemMagic(MagicTool[] magictool, OnIEnumeratorEnd end)
		{
			int size = magictool.Length;
			if (tableMagic.transform.childCount < 1)
			{
				for (int i = 0; i < size; ++i)
				{
					var go = (GameObject)Instantiate(prf_magicItem, Vector3.zero, Quaternion.identity);
					go.transform.parent = tableMagic.transform;
					go.transform.localScale = Vector3.one;
					go.transform.localPosition = Vector3.zero;

					if (magictool[i].Status == 0)
					{
						go.transform.FindChild("Buy").gameObject.SetActive(false);
					}
					else
					{
						go.transform.FindChild("Buy").gameObject.SetActive(true);
						go.transform.FindChild("Buy").GetComponent<UISprite>().alpha = 1;
					}

					magicView = go.GetComponent<MagicGiftView>();
					magicView.PowerUp = this.gameObject.GetComponent<PowerUpViewScript>();

					magicView.UpdateInfoItemMagic(magictool[i].ToolId, magictool[i].Price, magictool[i].Action,
						magictool[i].Url, magictool[i].Status, magictool[i].Detail);
					tableMagic.Reposition();
				}
			}
			yield return new WaitForSeconds(0.2f);
			scrollView.contentPivot = UIWidget.Pivot.Top;
			scrollView.ResetPosition();
			end.OnEnd(this);
		}

		/// <summary>
		/// open popup confirm buy item
		/// </summary>
		public void ClickItemPowerUp(string msg, long cash, string id, GameObject obj)
		{
			string cashFormat = MoneyHelper.FormatRelatively(cash);
			string msg1 = string.Format(LangHelper.GetText("powerup_confirm"), "[e6cb7a]" + msg + "[-]", "[e6cb7a]" + cashFormat + "[-]");
			toolID = id;
			price = cash;
			sender = obj;

			PopupViewScript.GetInstance().ShowFullPopup(msg1, this.OKBuyItem);
		}

		/// <summary>
		/// Shows the Buy marker at 0.35 alpha while the purchase is pending; ReceiveGME2 later sets
		/// it to 1 or hides it.
		/// </summary>
		public void OKBuyItem()
		{
			sender.transform.FindChild("Buy").gameObject.SetActive(true);
			sender.transform.FindChild("Buy").GetComponent<UISprite>().alpha = 0.35f;
			SendGME2(toolID, price);
		}

		private void SendGME2(string id, long _price)
		{
			var _params = new Dictionary<string, object>();

			_params.Add("toolid", id);
			_params.Add("price", _price);
			Controller.OnHandleEvent("SendGME2", _params);
		}

		private void ReceiveGME2(Dictionary<string, object> param)
		{
			// Each value must be boxed as exactly the type unboxed here (short, long or int), or
			// the cast throws InvalidCastException.
			short errorcode = (short)param["errorcode"];
			string toolid = (string)param["id"];
			string msg = (string)param["msg"];
			long cash_gold = (long)param["CashGold"];
			long cash_silver = (long)param["CashSilver"];
			int status = (int)param["status"];
			int action = (int)param["action"];

			OnIEnumeratorEnd end = new OnIEnumeratorEnd();
			ienu = ShowReceiveGME2(errorcode, msg, cash_gold, cash_silver, status, action, end);
			var ienus1 = new IEnumeratorS(ienu, end);
			RunViewScript(ienus1);
		}

		private IEnumerator ShowReceiveGME2(short error, string msg, long CashGold, long CashSilver, int status, int action, OnIEnumeratorEnd end)
		{
			scrollView.contentPivot = UIWidget.Pivot.TopLeft;
			scrollView.ResetPosition();

			// Any non-empty message is shown as an alert, whatever the error code.
			if (msg != string.Empty)
			{
				PopupViewScript.GetInstance().ShowAlertPopup(msg);
			}

			// Codes 0 and 1 both store the new balances and, in the Lobby scene, refresh the
			// profile labels. Only 0 stores the new status and keeps the Buy marker at full alpha,
			// while 1 and every other code hide it.
			if (error == 1 || error == 0)
			{
				ClientHelper.UserInfo.CASH_SILVER = CashSilver;
				ClientHelper.UserInfo.CASH_GOLD = CashGold;
				if (Application.loadedLevelName.Equals("Lobby"))
				{
					ObjProfile.GetComponent<ProfileIngameView>().lbl_Silver.text = MoneyHelper.FormatAbsolute(CashSilver);
					ObjProfile.GetComponent<ProfileIngameView>().lbl_Gold.text = MoneyHelper.FormatAbsolute(CashGold);
				}

				if (error == 0)
				{
					sender.GetComponent<MagicGiftView>().status = status;
					sender.transform.FindChild("Buy").GetComponent<UISprite>().alpha = 1;
				}
				else
				{
					sender.transform.FindChild("Buy").GetComponent<UISprite>().alpha = 0;
					sender.transform.FindChild("Buy").gameObject.SetActive(false);
				}
			}
			else
			{
				sender.transform.FindChild("Buy").GetComponent<UISprite>().alpha = 0;
				sender.transform.FindChild("Buy").gameObject.SetActive(false);
			}
			yield return null;
			end.OnEnd(this);
		}

		public void CallIAP()
		{
		}
	}
}
