/*
 * Coupon request with command code "COU4" that sends one required int, RequestId, under parameter
 * key 10 as COU1 does; an exchange-history record sends it with PAY4 when the player tops up with
 * the card from that exchange.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.COU
{
    public class COU4_Request : MessageBase
    {
        public COU4_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public COU4_Request()
        {
            CodeRun = "COU4";
        }

        [DataMember(Code = (byte)COU_ParameterCode.RequestId, IsOptional = false)]
        public int RequestId { get; set; }
    }
}
