/*
 * Carries the "PAY11" request with one required 64-bit amount.
 */
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PAY
{
	public class PAY11_Request : MessageBase
	{
		public PAY11_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		public PAY11_Request()
		{
		    CodeRun = "PAY11";

		}
		/// <summary>
		/// Parameter key 32 is required, and a long holds amounts above int's 2,147,483,647 limit.
		/// </summary>
		[DataMember(Code=(byte)PAY_ParameterCode.CashGold , IsOptional=false)]
		public long CashGold
		{
			get;set;
		}
	}

}
