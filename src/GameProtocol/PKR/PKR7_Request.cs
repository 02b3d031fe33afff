/*
 * Defines a request with no fields of its own; the parameterless constructor only sets the command
 * code PKR7 for sending.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PKR
{
    public class PKR7_Request : GameProtocol.Protocol.MessageBase
    {
        public PKR7_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public PKR7_Request()
        {
            CodeRun = "PKR7";
        }
    }
}
