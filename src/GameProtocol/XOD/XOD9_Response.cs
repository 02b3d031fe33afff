/*
 * Response to XOD9 (ask to become the banker) with no fields of its own; ErrorMsg carries the
 * notice shown to the player.
 */
using System;
using System.Collections.Generic;

using Photon.SocketServer.Rpc;
using Photon.SocketServer;

using GameProtocol.Protocol;

namespace GameProtocol.XOD
{
    //XOD9
    public class XOD9_Response : ResponseBase
    {
        public XOD9_Response() { CodeRun = "XOD9"; }
        public XOD9_Response(Dictionary<byte, object> data)
            : base(data)
        { CodeRun = "XOD9"; }
    }
}
