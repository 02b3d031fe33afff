/*
 * Response LGI1 with no fields; each constructor sets CodeRun, the data one after the base
 * constructor runs.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.LGI
{
    public class LGI1_Response : ResponseBase
    {
		public LGI1_Response()
        {
            CodeRun = "LGI1";
        }
		public LGI1_Response(Dictionary<byte, object> data):base(data)
		{
            CodeRun = "LGI1";
		}
    }
}
