/*
 * Request tagged "SBI23", built on MessageBase, that sends one required GameId string; its
 * protocol-and-request constructor passes both arguments straight to the base class.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.SBI
{
    public class SBI23_Request : MessageBase
    {
        public SBI23_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI23_Request()
        {
            CodeRun = "SBI23";
        }

        [DataMember(Code = (byte)ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }
    }
}
