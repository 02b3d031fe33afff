/*
 * Carries the PAY0 request, which sends no parameters, so the command code set in the
 * parameterless constructor is the whole message.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
    public class PAY0_Request : MessageBase
    {
        public PAY0_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public PAY0_Request()
        {
            this.CodeRun = "PAY0";
        }
    }
}
