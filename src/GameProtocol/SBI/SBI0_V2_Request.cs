/*
 * Builds a request tagged "SBI0.V2" that carries one required GameId string; the two-argument
 * constructor instead hands an incoming protocol and operation request to RequestBase.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.SBI
{
    public class SBI0_V2_Request : RequestBase
    {
        public SBI0_V2_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI0_V2_Request()
        {
            CodeRun = "SBI0.V2";
        }

        [DataMember(Code = (byte)ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }
    }
}
