/*
 * Response to EVN12 (spin the lucky wheel) with the player's silver and gold after the spin, the
 * spins left, and the prize won.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN12_Response : ResponseBase
    {
        public EVN12_Response()
        {
            CodeRun = "EVN12";
        }

        public EVN12_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "EVN12";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.SilverCash, IsOptional = false)]
        public long SilverCash { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.GoldCash, IsOptional = false)]
        public long GoldCash { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.NumSpin, IsOptional = false)]
        public int NumSpin { get; set; }

        /// <summary>
        /// Result is the wheel slot the spin stops on, counted from 1; ResultType is that prize's
        /// kind, with the same values as EVN1_Response.SpinData.Type (0 is an extra spin).
        /// </summary>
        [DataMember(Code = (byte)EVN_ParameterCode.Result, IsOptional = false)]
        public int Result { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.ResultType, IsOptional = false)]
        public int ResultType { get; set; }
    }
}
