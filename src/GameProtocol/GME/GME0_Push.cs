/*
 * Push for code "GME0" that carries a Username and a ChatMsg string, both required and keyed by
 * GME_ParameterCode. The dictionary constructor lets the base class read the incoming parameters
 * before CodeRun is set.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME0_Push : MessageBase
    {
        public GME0_Push()
        {
            CodeRun = "GME0";
        }

        public GME0_Push(Dictionary<Byte, Object> dict)
            : base(dict)
        {
            CodeRun = "GME0";
        }

        [DataMember(Code = (byte)GME_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.ChatMsg, IsOptional = false)]
        public string ChatMsg { get; set; }
    }
}
