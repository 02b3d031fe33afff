/*
 * Push with run code "XOD90" that names the new banker, as a player record like those of the
 * SBI30_XOD response.
 */
using System;
using System.Collections.Generic;

using Photon.SocketServer.Rpc;
using Photon.SocketServer;

using GameProtocol.Protocol;

namespace GameProtocol.XOD
{
    //XOD90
    public class XOD90_Push : PushBase
    {
        public XOD90_Push() { CodeRun = "XOD90"; }
        public XOD90_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "XOD90";
        }

        [CustomMember(Name = "Banker")]
        public SBI30_XOD_Response.Player Banker { get; set; }
    }
}
