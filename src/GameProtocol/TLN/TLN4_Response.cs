/*
 * Response model whose only payload is a required card array under code 10. Both constructors set
 * CodeRun to "TLN4".
 */
using System.Collections.Generic;
using GameProtocol;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.TLN
{
	public class TLN4_Response : ResponseBase
	{
		public TLN4_Response()
		{
			this.CodeRun = "TLN4";
		}

		public TLN4_Response(Dictionary<byte, object> data):base(data)
		{
			this.CodeRun = "TLN4";
		}

		
		[DataMember(Code = (byte)TLN_ParameterCode.Cards, IsOptional = false)]
		public int[] Cards {get;set;}


	}
}
