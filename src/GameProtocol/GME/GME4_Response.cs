/*
 * Response GME4 with no fields of its own; its constructors only set CodeRun, the data one after
 * the base constructor has run.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.GME
{

    public class GME4_Response : ResponseBase
    {
        public GME4_Response()
        {
            CodeRun = "GME4";
        }
        public GME4_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "GME4";
        }
    }
}
