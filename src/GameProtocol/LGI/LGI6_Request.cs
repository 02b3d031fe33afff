/*
 * Carries the LGI6 request, with a channel string, a network string and a Profile object, all
 * required.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.LGI
{
    public class LGI6_Request : MessageBase
    {
        public LGI6_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public LGI6_Request()
        {
            this.CodeRun = "LGI6";
        }
    
        [DataMember(Code = (byte)LGI_ParameterCode.Channel, IsOptional = false)]
        public string Channel { get; set; }
        [DataMember(Code = (byte)LGI_ParameterCode.Network, IsOptional = false)]
        public string Network { get; set; }
        /// <summary>
        /// Profile is the only field in these messages that is not a string or number, so Photon
        /// must be able to serialize its type for the request to be sent or read.
        /// </summary>
        [DataMember(Code = (byte)LGI_ParameterCode.Profile, IsOptional = false)]
        public Profile Profile { get; set; }
    }
}
