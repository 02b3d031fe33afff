/*
 * Message tagged FRI5 with no fields of its own. Unlike the EVN requests, it derives from
 * MessageBase rather than RequestBase.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.FRI
{
	public class FRI5_Request : MessageBase
	{
	    public FRI5_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public FRI5_Request()
	    {
	        CodeRun = "FRI5";
	    }
	} 
}
