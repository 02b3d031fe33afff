/*
 * Response form of "SBI7": table, user, reason and message under the same codes as SBI7_Push, with
 * every member required.
 */
using System.Collections.Generic;
using GameProtocol;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.SBI
{
	public class SBI7_Response : ResponseBase
	{
		public SBI7_Response()
		{
			this.CodeRun = "SBI7";
		}

		public SBI7_Response(Dictionary<byte, object> data):base(data)
		{
			this.CodeRun = "SBI7";
		}

		
		[DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
		public string TableId {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
		public string Username {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Reason, IsOptional = false)]
		public int Reason {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Msg, IsOptional = false)]
		public string Msg {get;set;}
		
		/// <summary>
		/// A single Cash value under code 24, where the push form splits cash into CashGold and
		/// CashSilver under codes 56 and 57.
		/// </summary>
		[DataMember(Code = (byte)ParameterCode.Cash, IsOptional = false)]
		public long Cash {get;set;}


	}
}
