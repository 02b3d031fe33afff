/*
 * Model for a push message carrying table and player fields as Photon parameters. Each property's
 * DataMember code is the byte key its value travels under, and every member is marked required.
 * Both constructors leave CodeRun set to "SBI7".
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.SBI
{
	public class SBI7_Push : PushBase
	{

		public SBI7_Push()
		{
			this.CodeRun = "SBI7";
		}

		/// <summary>
		/// CodeRun is assigned after the base constructor has run on the dictionary, so it ends up
		/// as "SBI7" whatever value the base set.
		/// </summary>
		public SBI7_Push(Dictionary<byte, object> dict):base(dict)
		{
			this.CodeRun = "SBI7";
		}


		
		[DataMember(Code = 11, IsOptional = false)]
		public string TableId {get;set;}
		
		[DataMember(Code = 26, IsOptional = false)]
		public string Username {get;set;}
		
		[DataMember(Code = 52, IsOptional = false)]
		public string Dealer {get;set;}
		
		[DataMember(Code = 36, IsOptional = false)]
		public string NextPlayer {get;set;}
		
		[DataMember(Code = 54, IsOptional = false)]
		public bool EndRound {get;set;}
		
		[DataMember(Code = 28, IsOptional = false)]
		public int Reason {get;set;}
		
		[DataMember(Code = 29, IsOptional = false)]
		public string Msg {get;set;}
		
		[DataMember(Code = 56, IsOptional = false)]
		public long CashGold {get;set;}
		
		[DataMember(Code = 57, IsOptional = false)]
		public long CashSilver {get;set;}

	}
}
