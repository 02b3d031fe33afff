/*
 * Response to EVN20 (take a mission reward) with the player's silver and gold afterwards; ErrorMsg
 * holds the text shown to the player.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN20_Response : ResponseBase
    {
        public EVN20_Response()
        {
            CodeRun = "EVN20";
        }

        public EVN20_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "EVN20";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.SilverCash, IsOptional = false)]
        public long SilverCash { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.GoldCash, IsOptional = false)]
        public long GoldCash { get; set; }
    }
}
