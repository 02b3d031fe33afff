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


		
		[DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
		public string TableId {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
		public string Username {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Dealer, IsOptional = false)]
		public string Dealer {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.NextPlayer, IsOptional = false)]
		public string NextPlayer {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.EndRound, IsOptional = false)]
		public bool EndRound {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Reason, IsOptional = false)]
		public int Reason {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Msg, IsOptional = false)]
		public string Msg {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.CashGold, IsOptional = false)]
		public long CashGold {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.CashSilver, IsOptional = false)]
		public long CashSilver {get;set;}

	}
}
