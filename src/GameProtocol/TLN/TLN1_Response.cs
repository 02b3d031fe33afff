/*
 * Response model with the required next player and new-round flag under the same codes 12 and 18
 * as TLN1_Push, and CodeRun "TLN1".
 */
using System.Collections.Generic;
using GameProtocol;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.TLN
{
	public class TLN1_Response : ResponseBase
	{
		public TLN1_Response()
		{
			this.CodeRun = "TLN1";
		}

		public TLN1_Response(Dictionary<byte, object> data):base(data)
		{
			this.CodeRun = "TLN1";
		}


		
		[DataMember(Code = (byte)TLN_ParameterCode.NextPlayer, IsOptional = false)]
		public string NextPlayer {get;set;}
		
		[DataMember(Code = (byte)TLN_ParameterCode.NewRound, IsOptional = false)]
		public bool NewRound {get;set;}

	}
}
