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

        [DataMember(Code = 13, IsOptional = false)]
        public string GameId { get; set; }

        [DataMember(Code = 33, IsOptional = false)]
        public string Exp { get; set; }
    }
}
