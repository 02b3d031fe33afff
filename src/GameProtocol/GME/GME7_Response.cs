/*
 * Response GME7 with no members of its own beyond the CodeRun value that both of its constructors
 * set.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.GME
{

    public class GME7_Response : ResponseBase
    {
        public GME7_Response()
        {
            CodeRun = "GME7";
        }

        public GME7_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "GME7";
        }
    }
}
