/*
 * Push for code "GME22" that carries a GameId and an integer TotalEvent, both required and keyed
 * by GME_ParameterCode. CodeRun is fixed by each constructor.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME22_Push : MessageBase
    {
        public GME22_Push()
        {
            CodeRun = "GME22";
        }

        public GME22_Push(Dictionary<Byte, Object> dict)
            : base(dict)
        {
            CodeRun = "GME22";
        }

        [DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.TotalEvent, IsOptional = false)]
        public int TotalEvent { get; set; }
    }
}
