/*
 * Defines the bet request, whose only payload is a required 64-bit amount under parameter code 19.
 */
using System;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

using GameProtocol.Protocol;
namespace GameProtocol.PKR 
{
	
	public class PKR5_Request : MessageBase
	{
		public PKR5_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
		{
		}
		/// <summary>
		/// Used when building a message to send, since only this constructor sets CodeRun.
		/// </summary>
		public PKR5_Request()
		{
			CodeRun = "PKR5";
		}

        //Cash Bet
        [DataMember(Code = (byte)PKR_ParameterCode.CashBet, IsOptional = false)]
        public Int64 CashBet { get; set; }
	}
}
