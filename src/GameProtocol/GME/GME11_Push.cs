/*
 * Push for code "GME11" that carries GameId and Exp, both required strings keyed by
 * GME_ParameterCode. Exp travels as text, not as a number, and each constructor sets CodeRun.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME11_Push : MessageBase
    {
        public GME11_Push()
        {
            CodeRun = "GME11";
        }

        public GME11_Push(Dictionary<Byte, Object> dict)
            : base(dict)
        {
            CodeRun = "GME11";
        }

        [DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Exp, IsOptional = false)]
        public string Exp { get; set; }
    }
}
