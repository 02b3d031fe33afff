/*
 * Event request with command code "EVN1" that sends one required Username string under parameter
 * key 11.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN1_Request : MessageBase
    {
        public EVN1_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public EVN1_Request()
        {
            CodeRun = "EVN1";
        }

        /// <summary>
        /// EVN2, EVN4 and EVN5 send Username under the same key 11, so only CodeRun tells these
        /// requests apart.
        /// </summary>
        [DataMember(Code = (byte)EVN_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }

    }
}
