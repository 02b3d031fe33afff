/*
 * Request tagged "SBI13", built on MessageBase rather than RequestBase, that carries one required
 * long amount.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.SBI
{
    public class SBI13_Request : MessageBase
    {
        public SBI13_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI13_Request()
        {
            CodeRun = "SBI13";
        }

        /// <summary>
        /// Tip is keyed by ParameterCode.Bet, so this amount travels under the Bet code rather than
        /// a code of its own.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Bet, IsOptional = false)]
        public long Tip { get; set; }
    }
}
