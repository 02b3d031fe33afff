/*
 * Holds the LGI5 request: a token, a suggestion and a channel, all required strings, where the
 * first two use codes 0x1b and 0x1c, which no other LGI message uses.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.LGI
{
    public class LGI5_Request : MessageBase
    {
        public LGI5_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public LGI5_Request()
        {
            this.CodeRun = "LGI5";
        }
    
        [DataMember(Code = (byte)LGI_ParameterCode.Token, IsOptional = false)]
        public string Token { get; set; }
        [DataMember(Code = (byte)LGI_ParameterCode.Suggestion, IsOptional = false)]
        public string Suggestion { get; set; }
        [DataMember(Code = (byte)LGI_ParameterCode.Channel, IsOptional = false)]
        public string Channel { get; set; }
    }
}
