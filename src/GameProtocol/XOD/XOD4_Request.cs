/*
 * Defines a RequestBase request with no fields, tagged "XOD4". Any data it carries comes from
 * RequestBase, and the protocol constructor passes the received operation request straight to that
 * base.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;



namespace GameProtocol.XOD
{
    //Trả kq nạp vào tiến trình
    public class XOD4_Request : RequestBase
    {

        public XOD4_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
                : base(protocol, operationRequest)
        {
            // use this constructor to let the protocol implementation create instances of your request
            // when deserializing an operation request		
        }

        public XOD4_Request ()
        {
            CodeRun = "XOD4";
        }
    }
}
