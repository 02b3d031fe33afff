/*
 * Defines the LGI3 request, with a user name, a platform and a session string; Session is declared
 * last but takes code 0x0c, below Platform's 0x0f, since only the codes fix the parameter keys.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.LGI
{
    public class LGI3_Request : MessageBase
    {
        public LGI3_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public LGI3_Request()
        {
            this.CodeRun = "LGI3";
        }
    
        [DataMember(Code = (byte)LGI_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }
        [DataMember(Code = (byte)LGI_ParameterCode.Platform, IsOptional = false)]
        public string Platform { get; set; }
        [DataMember(Code = (byte)LGI_ParameterCode.Session, IsOptional = false)]
        public string Session { get; set; }
    }
}
