/*
 * Account push with a user name under key 11, plus the name, email, phone and the two long
 * balances. These use the same keys as ACC0_Response (17, 13, 14, 18, 19), but there is no level
 * field.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC1_Push : MessageBase
    {
        public ACC1_Push()
        {
            CodeRun = "ACC1";
        }
        public ACC1_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "ACC1";
        }
        /// <summary>
        /// Key 11 also carries CMN1_Response's CCU integer; a code is only meaningful within its
        /// own message type.
        /// </summary>
        [DataMember(Code = (byte)ACC_ParameterCode.UserName, IsOptional = false)]
        public string UserName { get; set; }
        [DataMember(Code = (byte)ACC_ParameterCode.FullName, IsOptional = false)]
        public string FullName { get; set; }
        [DataMember(Code = (byte)ACC_ParameterCode.GoldCash, IsOptional = false)]
        public long GoldCash { get; set; }
        [DataMember(Code = (byte)ACC_ParameterCode.SilverCash, IsOptional = false)]
        public long SilverCash { get; set; }
        [DataMember(Code = (byte)ACC_ParameterCode.Email, IsOptional = false)]
        public string Email { get; set; }
        [DataMember(Code = (byte)ACC_ParameterCode.Phone, IsOptional = false)]
        public string Phone { get; set; }
    }
}
