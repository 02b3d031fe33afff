/*
 * Push with run code "XOD9" sent when a player asks to become the banker: a notice and the
 * player's name.
 */
using System;
using System.Collections.Generic;

using Photon.SocketServer.Rpc;
using Photon.SocketServer;

using GameProtocol.Protocol;

namespace GameProtocol.XOD
{
    //XOD9
    public class XOD9_Push : PushBase
    {
        public XOD9_Push() { CodeRun = "XOD9"; }
        public XOD9_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "XOD9";
        }

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public String Message { get; set; }

        [DataMember(Code = (byte)ParameterCode.PlayerName, IsOptional = false)]
        public String PlayerName { get; set; }
    }
}
