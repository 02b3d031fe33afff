/*
 * Request with no fields of its own: the parameterless constructor tags it with code EVN8, and the
 * other constructor hands a protocol and a received request to RequestBase.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.EVN
{
	public class EVN8_Request : RequestBase
	{
	    public EVN8_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public EVN8_Request()
	    {
	        CodeRun = "EVN8";
	    }
	} 
}
