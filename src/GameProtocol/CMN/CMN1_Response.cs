/*
 * Reply with one int named CCU under key 11.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.CMN
{
    public class CMN1_Response : ResponseBase
    {
        public CMN1_Response()
        {
            CodeRun = "CMN1";
        }
        public CMN1_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "CMN1";
        }
        [DataMember(Code = (byte)CMN_ParameterCode.CCU, IsOptional = false)]
        public int CCU { get; set; }
    }
}
