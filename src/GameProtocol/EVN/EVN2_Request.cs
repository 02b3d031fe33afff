/*
 * Event request with command code "EVN2" that sends one required Username string under parameter
 * key 11.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN2_Request : MessageBase
    {
        /// <summary>
        /// This constructor wraps an incoming OperationRequest and does not set CodeRun, unlike the
        /// parameterless one.
        /// </summary>
        public EVN2_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public EVN2_Request()
        {
            CodeRun = "EVN2";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }

    }
}
