/*
 * Response to EVN4 with the days of the seven-day login event; EVN7_Push carries the same array
 * under the same key 15.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN4_Response : ResponseBase
    {
        public EVN4_Response()
        {
            CodeRun = "EVN4";
        }

        public EVN4_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "EVN4";
        }

        [DataMember(Code = (byte)15, IsOptional = false)]
        public EventDay[] Event7Days { get; set; }
    }
}
