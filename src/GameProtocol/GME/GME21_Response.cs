/*
 * Response for code "GME21" that mirrors GME21_Push member for member: Bonus, Duration, Cash and a
 * Message under the literal key 15. The two stay interchangeable only while their keys and types
 * match.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME21_Response : ResponseBase
    {
        public GME21_Response()
        {
            CodeRun = "GME21";
        }

        public GME21_Response(Dictionary<Byte, Object> data)
            : base(data)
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
