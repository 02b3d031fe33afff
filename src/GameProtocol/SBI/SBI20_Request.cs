/*
 * Request tagged "SBI20", built on MessageBase, that pairs a match id with a username, both
 * required strings sent under the MatchId and Username codes.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.SBI
{
    public class SBI20_Request : MessageBase
    {
        public SBI20_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI20_Request()
        {
            CodeRun = "SBI20";
        }

        [DataMember(Code = (byte)ParameterCode.MatchId, IsOptional = false)]
        public string MatchId { get; set; }

        [DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }
    }
}
