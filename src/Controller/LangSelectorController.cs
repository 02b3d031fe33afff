using System;
using UnityEngine;

using Model;
using Model.Broadcast;
using Model.Interface;
using Model.Helper;
using System.Collections.Generic;
using Network;
using Model.Listener;
using System.Runtime.CompilerServices;
using GameProtocol.UDT;

namespace Controller
{
	public class LangSelectorController : Controller.UIController
	{
		//----------------------------------------------
		public static readonly string TAG = "LangSelectorController: ";
		
		//----------------------------------------------
	   
		public LangSelectorController() : base() {

		}



		//----------------------------------------------

		public override void StartController (IView view)
		{
			base.StartController (view);
			
			RegisterEventHandler(RequestUDT2ChangeLanguage);
		}

		public override void HandleNetworkMessage (MessageType Type, object Msg)
		{
		}

		public override void HandleAppMessage(MessageType Type, object Msg)
		{

		}

		

		public void RequestUDT2ChangeLanguage(Dictionary<string, object> param)
		{
			DataListener dataListener = new DataListener(UDT2HandleResponse);

			UDT2_Request request = new UDT2_Request
			{
				Lang = (string) param["lang"],
				SenderId = dataListener.GetHashCode()
			};

			NetworkConnector.SendOperation(request, dataListener);
		}

		private void UDT2HandleResponse(string coderun, System.Collections.Generic.Dictionary<byte, object> data)
		{
			Debug.Log("LangSelectorController: UDT2HandleResponse");

			UDT2_Response response = new UDT2_Response(data);
			if(response.ErrorCode != 0)
			{
				Dictionary<string,object> data1 = new Dictionary<string, object>();
				data1.Add("msg", response.ErrorMsg);
				
				View.OnUpdateUI("OnFail", data1);
				return;
			}
			View.OnUpdateUI("OnSuccessful", null);
		}
	}
}
