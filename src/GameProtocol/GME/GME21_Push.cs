/*
 * Push for code "GME21" that carries a Bonus, a Duration, a Cash value and a Message, all
 * required. The three numeric keys come from GME_ParameterCode, while Message uses the literal 15.
 * GME21_Response declares the same four members under the same keys.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME21_Push : MessageBase
    {
        public GME21_Push()
        {
            CodeRun = "GME21";
        }

        public GME21_Push(Dictionary<Byte, Object> dict)
            : base(dict)
        {
            CodeRun = "GME21";
        }

        [DataMember(Code = (byte)GME_ParameterCode.Bonus, IsOptional = false)]
        public long Bonus { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Duration, IsOptional = false)]
        public int Duration { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Cash, IsOptional = false)]
        public long Cash { get; set; }

        [DataMember(Code = 15, IsOptional = false)]
        public string Message { get; set; }
    }
}
