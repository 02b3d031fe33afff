/*
 * Internal class with only an empty constructor and no base type.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using Photon.SocketServer;

namespace GameProtocol.LGI
{
    class LGI4_Request
    {
        public LGI4_Request()
        {

        }
    }
}
