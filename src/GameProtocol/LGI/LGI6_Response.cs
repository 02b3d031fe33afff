/*
 * Response LGI6 with the same username and password members and keys as LGI5. The two differ only
 * in the CodeRun value LGI6.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.LGI
{
    public class LGI6_Response : ResponseBase
    {
		public LGI6_Response()
        {
            CodeRun = "LGI6";
        }
		public LGI6_Response(Dictionary<byte, object> data):base(data)
		{
            CodeRun = "LGI6";
		}

        [DataMember(Code = (byte)LGI_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }

        [DataMember(Code = (byte)LGI_ParameterCode.Password, IsOptional = false)]
        public string Password { get; set; }
    }
}
