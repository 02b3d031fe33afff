/*
 * Response to EVN2 with the player's missions.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN2_Response : ResponseBase
    {
        public EVN2_Response()
        {
            CodeRun = "EVN2";
        }

        public EVN2_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "EVN2";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.Missions, IsOptional = false)]
        public Mission[] Missions { get; set; }
    }
}
