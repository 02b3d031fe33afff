/*
 * Holds the LGI0 request: a required user name and password under codes 0x0a and 0x0b, sent as
 * string parameters with no processing in this class.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.LGI
{
    public class LGI0_Request : MessageBase
    {
        public LGI0_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public LGI0_Request()
        {
            this.CodeRun = "LGI0";
        }
    
        [DataMember(Code = (byte)LGI_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }
        [DataMember(Code = (byte)LGI_ParameterCode.Password, IsOptional = false)]
        public string Password { get; set; }
    }
}
