/*
 * Defines the LGI9 request, which has no fields, so the command code set in the parameterless
 * constructor is all it carries.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.LGI
{
    public class LGI9_Request : MessageBase
    {
        public LGI9_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public LGI9_Request()
        {
            this.CodeRun = "LGI9";
        }
    }
}
