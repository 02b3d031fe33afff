/*
 * Event request with command code "EVN4" that sends one required Username string under parameter
 * key 11.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
namespace GameProtocol.EVN
{
    public class EVN4_Request : MessageBase
    {
        public EVN4_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        /// <summary>
        /// Use this constructor to build the request to send, since it is the one that sets the
        /// command code.
        /// </summary>
        public EVN4_Request()
        {
            CodeRun = "EVN4";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }
    }
}
