/*
 * Carries the "PAY1" request with a single required integer under parameter key 13.
 */
using System;
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PAY
{
	public class PAY1_Request : MessageBase
	{
		public PAY1_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		/// <summary>
		/// Only this constructor sets CodeRun; the two-argument constructor leaves it to the base
		/// class.
		/// </summary>
		public PAY1_Request()
		{
		    CodeRun = "PAY1";

		}
		[DataMember(Code=(byte)PAY_ParameterCode.Type , IsOptional=false)]
		public int Type
		{
			get;set;
		}
	}

}
