/*
 * Event request with command code "EVN12" that carries no parameters, so only its command code
 * identifies it.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
namespace GameProtocol.EVN
{
    public class EVN12_Request : MessageBase
    {
        public EVN12_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public EVN12_Request()
        {
            CodeRun = "EVN12";
        }
    }
}
