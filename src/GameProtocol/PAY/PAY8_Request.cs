/*
 * A request with no data members; its only content is the code "PAY8" set by the parameterless
 * constructor.
 */
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PAY
{
	public class PAY8_Request : MessageBase
	{
		public PAY8_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		public PAY8_Request()
		{
		    CodeRun = "PAY8";

		}
	}

}
