/*
 * Transfer push holding a player name (key 11), two long balances under 18 and 19 like the other
 * account messages, and two long sent amounts under 21 and 22.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC4_Push : MessageBase
    {
        public ACC4_Push()
        {
            CodeRun = "ACC4";
        }
        public ACC4_Push(Dictionary<byte, object> dict)
           : base(dict)
        {
            CodeRun = "ACC4";
        }
        [DataMember(Code = 11, IsOptional = false)]
        public string PlayerSend { get; set; }
        [DataMember(Code = (byte)ACC_ParameterCode.GoldCash, IsOptional = false)]
        public long GoldCash { get; set; }
        [DataMember(Code = (byte)ACC_ParameterCode.SilverCash, IsOptional = false)]
        public long SilverCash { get; set; }
        /// <summary>
        /// Silver uses key 22 and gold key 21, the reverse of the balance pair 18/19; mapping is by
        /// code, not by declaration order.
        /// </summary>
        [DataMember(Code = (byte)ACC_ParameterCode.SilverCashSend, IsOptional = false)]
        public long SilverCashSend { get; set; }
        [DataMember(Code = (byte)ACC_ParameterCode.GoldCashSend, IsOptional = false)]
        public long GoldCashSend { get; set; }
    }
}
