/*
 * Defines a RequestBase request with no parameters, tagged with CodeRun "XOD71". The default
 * constructor prepares it for sending, and the protocol constructor restores it from a received
 * operation request.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.XOD
{
    //TẢI lại bàn chơi
    public class XOD71_Request : RequestBase
    {

        public XOD71_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
                : base(protocol, operationRequest)
        {
            // use this constructor to let the protocol implementation create instances of your request
            // when deserializing an operation request		
        }

        public XOD71_Request ()
        {
            CodeRun = "XOD71";
        }
    }
}
