/*
 * A request with no data members; the parameterless constructor tags it "PAY10", so only that code
 * reaches the server.
 */
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PAY
{
	public class PAY10_Request : MessageBase
	{
		public PAY10_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		public PAY10_Request()
		{
		    CodeRun = "PAY10";

		}
	}

}
