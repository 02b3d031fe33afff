/*
 * Coupon request with command code "COU1" that sends one required int, RequestId, under parameter
 * key 10.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.COU
{
    public class COU1_Request : MessageBase
    {
        public COU1_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public COU1_Request()
        {
            CodeRun = "COU1";
        }

        /// <summary>
        /// COU0 also uses key 10, for its string ItemId, so the type behind a key depends on which
        /// request holds it.
        /// </summary>
        [DataMember(Code = (byte)COU_ParameterCode.RequestId, IsOptional = false)]
        public int RequestId { get; set; }
    }
}
