/*
 * Reply with just the two long balances, gold under key 18 and silver under key 19, the same keys
 * the other account messages use.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC4_Response : ResponseBase
    {
        public ACC4_Response()
        {
            CodeRun = "ACC4";
        }
        public ACC4_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "ACC4";
        }
        [DataMember(Code = (byte)ACC_ParameterCode.GoldCash, IsOptional = false)]
        public long GoldCash { get; set; }
        [DataMember(Code = (byte)ACC_ParameterCode.SilverCash, IsOptional = false)]
        public long SilverCash { get; set; }
    }
}
