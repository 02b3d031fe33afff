/*
 * Carries the "PAY2" request, which pairs a required string Id with the same integer Type key that
 * PAY1 uses.
 */
using System;
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PAY
{
	public class PAY2_Request : MessageBase
	{
		public PAY2_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		public PAY2_Request()
		{
		    CodeRun = "PAY2";

		}
		/// <summary>
		/// Both members are marked non-optional, so senders must fill keys 12 and 13.
		/// </summary>
		[DataMember(Code=(byte)PAY_ParameterCode.Id , IsOptional=false)]
		public string Id
		{
			get;set;
		}
		[DataMember(Code=(byte)PAY_ParameterCode.Type , IsOptional=false)]
		public int Type
		{
			get;set;
		}
	}

}
