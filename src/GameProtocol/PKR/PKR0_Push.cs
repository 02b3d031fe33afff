/*
 * Builds the PKR0 message, which is built on MessageBase rather than ResponseBase. It carries a
 * required PlayerName and a long Cashin under PKR_ParameterCode keys. The dictionary constructor
 * sets CodeRun after the base constructor has run.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
    public class PKR0_Push : MessageBase
    {
        public PKR0_Push() : base()
        {
			CodeRun = "PKR0";
        }

        public PKR0_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
			CodeRun = "PKR0";
        }

        /// <summary>
        /// Push PKR0
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.PlayerName, IsOptional = false)]
        public string PlayerName { get; set; }

        [DataMember(Code = (byte)PKR_ParameterCode.Cashin, IsOptional = false)]
        public long Cashin { get; set; }
    }
}
