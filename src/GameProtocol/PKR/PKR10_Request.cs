/*
 * A request with no data, identified only by the code "PKR10" that the parameterless constructor
 * assigns.
 */
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PKR
{
	public class PKR10_Request : MessageBase
	{
		public PKR10_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		public PKR10_Request()
		{
		    CodeRun = "PKR10";

		}
	}

}
