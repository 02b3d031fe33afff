/*
 * Response GME9 with no fields of its own; both constructors only set CodeRun, the data one after
 * the base constructor has run.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.GME
{
    public class GME9_Response : ResponseBase
    {
        public GME9_Response()
        {
            CodeRun = "GME9";
        }

        public GME9_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "GME9";
        }
    }

}
