/*
 * Reply with no payload properties; only its CodeRun "ACC2" and whatever ResponseBase holds set it
 * apart.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC2_Response : ResponseBase
    {
        public ACC2_Response()
        {
            CodeRun = "ACC2";
        }
        public ACC2_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "ACC2";
        }
    }
}
