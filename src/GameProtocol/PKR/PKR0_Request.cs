/*
 * Carries the "PKR0" request with one required 64-bit amount under key 15.
 */
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PKR
{
	public class PKR0_Request : MessageBase
	{
		public PKR0_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		public PKR0_Request()
		{
		    CodeRun = "PKR0";

		}
		/// <summary>
		/// Key 15 also names Seri in PAY4, since keys are scoped to each message.
		/// </summary>
		[DataMember(Code=(byte)PKR_ParameterCode.Cashin , IsOptional=false)]
		public long Cashin
		{
			get;set;
		}
	}

}
