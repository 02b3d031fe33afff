/*
 * Response to EVN0 with the events shown on the main screen's event buttons, each with its id,
 * name and reach and availability flags.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN0_Response : ResponseBase
    {
        public EVN0_Response()
        {
            CodeRun = "EVN0";
        }

        public EVN0_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "EVN0";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.Events, IsOptional = false)]
        public SuKienKhungGame[] Events { get; set; }
    }
}
