/*
 * Carries a PRX102 response with two required members: a Path string under the shared Path
 * parameter code, and an array of PlayerTop entries under literal code 36. Both constructors set
 * the same CodeRun.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
using System.IO;
using GameProtocol.PRX;

namespace GameProtocol.PRX
{
    public class PRX_TOPINCATE_Response : ResponseBase
    {
        public PRX_TOPINCATE_Response()
        {
            CodeRun = "PRX102";
        }

        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path {get; set;}

        [DataMember(Code = (byte)36, IsOptional = false)]
        public PlayerTop[] PlayerTops {get; set;}
   
		public PRX_TOPINCATE_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "PRX102";
		}

    }
}
