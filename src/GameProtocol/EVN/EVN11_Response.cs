/*
 * Response to EVN11 (buy lucky-wheel spins) with the player's silver and gold after the purchase
 * and the spins now left.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN11_Response : ResponseBase
    {
        public EVN11_Response()
        {
            CodeRun = "EVN11";
        }

        public EVN11_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "EVN11";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.SilverCash, IsOptional = false)]
        public long SilverCash { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.GoldCash, IsOptional = false)]
        public long GoldCash { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.NumSpin, IsOptional = false)]
        public int NumSpin { get; set; }
    }
}
