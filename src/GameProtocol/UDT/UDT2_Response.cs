/*
 * Response model with no fields of its own. Both constructors only fix CodeRun to "UDT2", so
 * instances differ from the base type only by that tag.
 */
using System.Collections.Generic;
using GameProtocol;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.UDT
{
	public class UDT2_Response : ResponseBase
	{
		public UDT2_Response()
		{
			this.CodeRun = "UDT2";
		}

		public UDT2_Response(Dictionary<byte, object> data):base(data)
		{
			this.CodeRun = "UDT2";
		}
	}
}
