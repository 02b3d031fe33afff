/*
 * Reply carrying one AvatarUrl string under key 10. ACC3_Response uses key 12 for a field of the
 * same name.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.CMN
{
    public class CMN0_Response : ResponseBase
    {
        public CMN0_Response()
        {
            CodeRun = "CMN0";
        }
        public CMN0_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "CMN0";
        }

        [DataMember(Code = (byte)CMN_ParameterCode.AvatarUrl, IsOptional = false)]
        public string AvatarUrl { get; set; }
    }
}
