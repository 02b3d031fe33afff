/*
 * Request LGI1 with no fields. Only the parameterless constructor sets CodeRun; the protocol
 * constructor passes both of its arguments to MessageBase.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.LGI
{
    public class LGI1_Request : MessageBase
    {
        public LGI1_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base (protocol, operationRequest)
        {
        }
		// This Parameterless constructor is needed for deserialization
		public LGI1_Request() 
		{ 
			CodeRun = "LGI1";
		}
    }
}
