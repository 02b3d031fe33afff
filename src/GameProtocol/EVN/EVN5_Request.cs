/*
 * Event request with command code "EVN5" that sends one required Username string under parameter
 * key 11.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN5_Request : MessageBase
    {
        public EVN5_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public EVN5_Request()
        {
            CodeRun = "EVN5";
        }

        /// <summary>
        /// Username is a string auto-property, so a newly built request holds null here until it is
        /// set.
        /// </summary>
        [DataMember(Code = (byte)EVN_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }
    }
}
