/*
 * Response to UDT0, the client-info check sent at start: the asset bundle URL to download and
 * whether the app runs with its full set of functions.
 */
using System.Collections.Generic;
using GameProtocol;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.UDT
{
	public class UDT0_Response : ResponseBase
	{
		public UDT0_Response()
		{
			this.CodeRun = "UDT0";
		}

		public UDT0_Response(Dictionary<byte, object> data):base(data)
		{
			this.CodeRun = "UDT0";
		}

		[DataMember(Code = (byte)UDT_ParameterCode.BundleUrl, IsOptional = false)]
		public string BundleUrl { get; set; }

		[DataMember(Code = (byte)UDT_ParameterCode.IsAppFullFunction, IsOptional = false)]
		public bool IsAppFullFunction { get; set; }
	}
}
