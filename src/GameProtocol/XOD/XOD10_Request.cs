/*
 * Defines a RequestBase request with no parameters, tagged with CodeRun "XOD10". The default
 * constructor builds it for sending, and the protocol constructor rebuilds it when an operation
 * request is received.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;



namespace GameProtocol.XOD
{
    //LẬT BÀI
    public class XOD10_Request : RequestBase
    {

        public XOD10_Request (Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
		: base (protocol, operationRequest)
		{
            // use this constructor to let the protocol implementation create instances of your request
            // when deserializing an operation request		
		}

        public XOD10_Request()
        {
            CodeRun = "XOD10";
        }
    }
}
