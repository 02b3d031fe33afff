/*
 * Reply with name, email and phone strings under keys 17, 13 and 14. Phone is the only member
 * marked optional here.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC1_Response : ResponseBase
    {
        public ACC1_Response()
        {
            CodeRun = "ACC1";
        }
        public ACC1_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "ACC1";
        }
        [DataMember(Code = (byte)ACC_ParameterCode.FullName, IsOptional = false)]
        public string FullName { get; set; }
        [DataMember(Code = (byte)ACC_ParameterCode.Email, IsOptional = false)]
        public string Email { get; set; }
        /// <summary>
        /// IsOptional true has no effect in FromOperationResponse, which skips any missing key.
        /// </summary>
        [DataMember(Code = (byte)ACC_ParameterCode.Phone, IsOptional = true)]
        public string Phone { get; set; }
    }
}
