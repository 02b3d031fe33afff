/*
 * Reply carrying a string array named Languages under key 19.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.CMN
{
    public class CMN4_Response : ResponseBase
    {
        public CMN4_Response()
        {
            CodeRun = "CMN4";
        }
        public CMN4_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "CMN4";
        }
        [DataMember(Code = 19, IsOptional = false)]
        public string[] Languages { get; set; }
    }
}
