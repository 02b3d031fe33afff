/*
 * Push message carrying one string under key 24. ACC16_Push uses the same key and differs only in
 * its CodeRun value.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC15_Push : MessageBase
    {
        public ACC15_Push()
        {
            CodeRun = "ACC15";
        }
        public ACC15_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "ACC15";
        }
        [DataMember(Code = (byte)ACC_ParameterCode.Message, IsOptional = false)]
        public string Message { get; set; }
    }
}
