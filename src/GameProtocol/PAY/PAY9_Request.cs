/*
 * Carries the "PAY9" request with one required string under parameter key 27.
 */
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PAY
{
	public class PAY9_Request : MessageBase
	{
		public PAY9_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		public PAY9_Request()
		{
		    CodeRun = "PAY9";

		}
		/// <summary>
		/// No length or format check is made on this value here.
		/// </summary>
		[DataMember(Code=(byte)27 , IsOptional=false)]
		public string Username
		{
			get;set;
		}
	}

}
