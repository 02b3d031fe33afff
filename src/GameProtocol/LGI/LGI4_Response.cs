/*
 * Internal class with only an empty constructor and no base type.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.LGI
{
    class LGI4_Response
    {
        public LGI4_Response()
        {
        }
    }
}
