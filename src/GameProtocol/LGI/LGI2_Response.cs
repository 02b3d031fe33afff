/*
 * Response LGI2 with no fields of its own; its constructors only set CodeRun to LGI2, the data one
 * after the base constructor.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.LGI
{
    public class LGI2_Response : ResponseBase
    {
        public LGI2_Response()
        {
            CodeRun = "LGI2";
        }
        public LGI2_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "LGI2";
        }
    }
}
