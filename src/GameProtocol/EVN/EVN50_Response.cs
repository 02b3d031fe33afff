/*
 * Response to EVN50 (take a free-coin reward) with the player's silver and gold afterwards;
 * ErrorMsg holds the text shown to the player.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN50_Response : ResponseBase
    {
        public EVN50_Response()
        {
            CodeRun = "EVN50";
        }

        public EVN50_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "EVN50";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.SilverCash, IsOptional = false)]
        public long SilverCash { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.GoldCash, IsOptional = false)]
        public long GoldCash { get; set; }
    }
}
