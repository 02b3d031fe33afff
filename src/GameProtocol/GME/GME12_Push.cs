/*
 * Push for code "GME12" that pairs a GameId string with an integer Level, both required. The
 * dictionary constructor hands the incoming parameters to the base class before it sets CodeRun.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME12_Push : MessageBase
    {
        public GME12_Push()
        {
            CodeRun = "GME12";
        }

        public GME12_Push(Dictionary<Byte, Object> dict)
            : base(dict) {
            CodeRun = "GME12";
        }

        [DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Level, IsOptional = false)]
        public int Level { get; set; }
    }
}
