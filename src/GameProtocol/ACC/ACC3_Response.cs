/*
 * Reply carrying one AvatarUrl string under key 12. CMN0_Response keeps a field of the same name
 * under key 10.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC3_Response : ResponseBase
    {
        public ACC3_Response()
        {
            CodeRun = "ACC3";
        }
        public ACC3_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "ACC3";
        }
        [DataMember(Code = 12, IsOptional = false)]
        public string AvatarUrl { get; set; }
    }
}
