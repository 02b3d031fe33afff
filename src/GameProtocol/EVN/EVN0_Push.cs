/*
 * Push with command code "EVN0" that asks the client to open an event popup; Type says which
 * one.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN0_Push : MessageBase
    {
        public EVN0_Push()
        {
            CodeRun = "EVN0";
        }

        public EVN0_Push(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "EVN0";
        }

        /// <summary>
        /// 1 opens the lucky wheel, 4 the seven-day event.
        /// </summary>
        [DataMember(Code = (byte)EVN_ParameterCode.Type, IsOptional = false)]
        public int Type { get; set; }
    }
}
