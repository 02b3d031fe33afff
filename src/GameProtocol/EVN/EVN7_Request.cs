/*
 * Request with no fields of its own: the parameterless constructor tags it with code EVN7, and the
 * other constructor hands a protocol and a received request to RequestBase.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.EVN
{
	public class EVN7_Request : RequestBase
	{
	    public EVN7_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public EVN7_Request()
	    {
	        CodeRun = "EVN7";
	    }
	} 
}
