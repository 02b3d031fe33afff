/*
 * Response LGI5 returning a username and a password under required keys 10 and 11. The data
 * constructor sets CodeRun only after the base constructor has run.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.LGI
{
    public class LGI5_Response : ResponseBase
    {
        public LGI5_Response()
        {
            CodeRun = "LGI5";
        }

        public LGI5_Response(Dictionary<byte, object> data):base(data)
        {
            CodeRun = "LGI5";
        }

        [DataMember(Code = (byte)LGI_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }

        [DataMember(Code = (byte)LGI_ParameterCode.Password, IsOptional = false)]
        public string Password { get; set; }
    }
}
