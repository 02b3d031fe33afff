/*
 * Push message carrying one string under key 24, just as ACC15_Push does. The two classes differ
 * only in CodeRun "ACC16".
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC16_Push : MessageBase
    {
        public ACC16_Push()
        {
            CodeRun = "ACC16";
        }
        public ACC16_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "ACC16";
        }
        [DataMember(Code = (byte)ACC_ParameterCode.Message, IsOptional = false)]
        public string Message { get; set; }
    }
}
