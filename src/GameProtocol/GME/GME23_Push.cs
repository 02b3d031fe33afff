/*
 * Push for code "GME23" that carries a pot total, a PotRotate value, a Cash amount and a Username.
 * Each is required and keyed by GME_ParameterCode.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME23_Push : MessageBase
    {
        public GME23_Push()
        {
            CodeRun = "GME23";
        }

        public GME23_Push(Dictionary<Byte, Object> dict)
            : base(dict)
        {
            CodeRun = "GME23";
        }

        [DataMember(Code = (byte)GME_ParameterCode.TotalPot, IsOptional = false)]
        public long TotalPot { get; set; }

        /// <summary>
        /// This is the only float parameter in these messages. Every other numeric parameter here
        /// is an int or a long.
        /// </summary>
        [DataMember(Code = (byte)GME_ParameterCode.PotRotate, IsOptional = false)]
        public float PotRotate { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Cash, IsOptional = false)]
        public long Cash { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }
    }
}
