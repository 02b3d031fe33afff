/*
 * Response to EVN40 (take a seven-day reward) with the player's silver afterwards and the amount
 * earned; ErrorMsg holds the text shown to the player.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN40_Response : ResponseBase
    {
        public EVN40_Response()
        {
            CodeRun = "EVN40";
        }

        public EVN40_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "EVN40";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.CashSilver, IsOptional = false)]
        public long CashSilver { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.Earn, IsOptional = false)]
        public long Earn { get; set; }
    }
}
