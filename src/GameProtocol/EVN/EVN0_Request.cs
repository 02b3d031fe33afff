/*
 * Event request with command code "EVN0" that carries no parameters; the parameterless constructor
 * only sets its command code.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
namespace GameProtocol.EVN
{
    public class EVN0_Request : MessageBase
    {
        public EVN0_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public EVN0_Request()
        {
            CodeRun = "EVN0";
        }
    }
}
