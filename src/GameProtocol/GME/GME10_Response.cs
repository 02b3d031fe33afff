/*
 * Response for code "GME10" that returns two required longs: TotalPrice under the literal key 24
 * and Cash under GME_ParameterCode.Cash. CodeRun is set in both constructors.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME10_Response : ResponseBase
    {
        public GME10_Response()
        {
            CodeRun = "GME10";
        }

        public GME10_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "GME10";
        }

        [DataMember(Code = 24, IsOptional = false)]
        public long TotalPrice { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Cash, IsOptional = false)]
        public long Cash { get; set; }
    }
}
