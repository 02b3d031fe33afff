/*
 * Defines a RequestBase request with no fields, so sending it conveys only its CodeRun tag "XOD3"
 * and whatever RequestBase carries. The two constructors split the sending path from the
 * deserializing path.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;



namespace GameProtocol.XOD
{
    //READY
    public class XOD3_Request : RequestBase
    {

        public XOD3_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
                : base(protocol, operationRequest)
        {
            // use this constructor to let the protocol implementation create instances of your request
            // when deserializing an operation request		
        }

        public XOD3_Request ()
        {
            CodeRun = "XOD3";
        }
    }
}
