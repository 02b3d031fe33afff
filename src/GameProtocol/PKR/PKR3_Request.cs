/*
 * Defines the straddle request, which carries a 64-bit chip amount and a user-action flag as
 * required parameters under codes 20 and 21.
 */
using System;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

using GameProtocol.Protocol;
namespace GameProtocol.PKR 
{
	
	public class PKR3_Request : MessageBase
	{
		public PKR3_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
		{
		}
		public PKR3_Request()
		{
			CodeRun = "PKR3";
		}


		//Cash Straddle
		[DataMember(Code = (byte)PKR_ParameterCode.CashStraddle, IsOptional = false)] 
		public Int64 CashStraddle { get; set; }
		/// <summary>
		/// Code 21 carries the same flag in PKR6.
		/// </summary>
		[DataMember(Code = (byte)PKR_ParameterCode.IsUserAction, IsOptional = false)] 
		public bool IsUserAction { get; set; }
	}
}
