/*
 * Turns jackpot push messages into view updates. StartController registers the controller for GME
 * pushes, and HandlePush sends codes GME23 and GME24 to their handlers. Each handler sends money
 * first, then the pot; GME24 also starts a win animation when the winner is the logged-in user.
 * One parameter dictionary is reused for all of a handler's events, so later events also carry the
 * earlier keys.
 */
using System.Collections.Generic;
using Facebook;
using UnityEngine;


using System.Collections.Generic;







using GameProtocol;
using Model.Helper;
using GameProtocol.GME;
using Controller;

using Model.Interface;
using System.Security.Cryptography;
using Model;


using View;




namespace Controller {
	public class JackpotController : UIController
	{
		

		private static Dictionary<string, int> zz;
		public JackpotController():base(

			)
		{
			
			
		}
		
		public override void StartController (IView view)
		{
			
			base.StartController (view);
			RegisterPushController("GME",this);

		}
		
		public override void HandlePush (string coderun, Dictionary<byte, object> Data)
		{
			base.HandlePush (coderun, Data);
			// Codes other than GME23 and GME24 get only the base handling.
			switch(coderun){
			case "GME23": HandlePushGME23(Data);
				break;
			case "GME24": HandlePushGME24(Data);
				break;
			}
		}

		void HandlePushGME23 (Dictionary<byte, object> Data){
			
			Dictionary<string,object> param = new Dictionary<string, object> ();
			
			GME23_Push GME = new GME23_Push (Data);
			string Username = GME.Username;
			param.Add ("username", Username);


			param.Add ("money", GME.Cash);
			// The same dictionary is passed on to the pot update, so UpdateJackPot also receives
			// username and money.
			View.OnUpdateUI("UpdateMoneyAfterJackpot",param);

			//  Update jackpot
			param ["jackpot"] = GME.TotalPot;
			param ["rotate"] = GME.PotRotate;
			View.OnUpdateUI ("UpdateJackPot", param);

			
			
			
		}

		void HandlePushGME24 (Dictionary<byte, object> Data){

			Dictionary<string,object> param = new Dictionary<string, object> ();
			
			GME24_Push GME = new GME24_Push (Data);
			string Username = GME.Username;
			param.Add ("username", Username);
			param.Add ("money", GME.Cash); // Update CASH
			View.OnUpdateUI ("UpdateMoneyAfterJackpot", param);

			//  Update jackpot 
			param["jackpot"] = GME.TotalPot; // jackpot
			// GME24 carries no rotation, so zero is sent, boxed as a float.
			param["rotate"] = (float)0; // rotate left
			View.OnUpdateUI ("UpdateJackPot", param);

			// Show jackpot message

			if(Username == ClientHelper.UserInfo.UNAME){
				// Add works here because neither key is in the dictionary yet; the animation event
				// also gets the username, money and pot values.
				param.Add ("jackpot_money", GME.JackpotWin);
				param.Add ("msg",GME.Message);
				View.OnUpdateUI("JackpotMoneyAnimation",param);
			}
			

		}

	}
	
}
