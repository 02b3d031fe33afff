/*
 * Request with command code "CMN9" that carries no parameters, only the command code set by the
 * parameterless constructor.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.CMN
{
    public class CMN9_Request : MessageBase
    {
        public CMN9_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public CMN9_Request()
        {
            CodeRun = "CMN9";
        }
    }
}
