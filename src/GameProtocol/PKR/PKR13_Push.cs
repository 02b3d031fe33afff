/*
 * Carries a push with a player's cash and cash-in amount, the allowed minimum and maximum cash-in,
 * and a text message, each keyed by its DataMember code.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PKR
{
    public class PKR13_Push : Protocol.MessageBase
    {
        public PKR13_Push() {
            CodeRun = "PKR13";
        }

        public PKR13_Push(Dictionary<byte, object> dict) : base(dict) {
            CodeRun = "PKR13";
        }

        [DataMember(Code = (byte)PKR_ParameterCode.Cash, IsOptional = false)]
        public long Cash { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.Cashin, IsOptional = false)]
        public long Cashin { set; get; }

        /// <summary>
        /// The limits use codes 35 and 36, and nothing in this class keeps Cashin between them.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.MinCashin, IsOptional = false)]
        public long MinCashin { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.MaxCashin, IsOptional = false)]
        public long MaxCashin { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.Message, IsOptional = false)]
        public string Message { set; get; }
    }
}
