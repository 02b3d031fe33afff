/*
 * Coupon request with command code "COU0" that sends a string item identifier and a long coin
 * amount, both as required parameters.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.COU
{
    public class COU0_Request : MessageBase
    {
        public COU0_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        /// <summary>
        /// Use this constructor to build an outgoing message, because it is the only one that sets
        /// CodeRun.
        /// </summary>
        public COU0_Request()
        {
            CodeRun = "COU0";
        }

        [DataMember(Code = (byte)10, IsOptional = false)]
        public string ItemId { get; set; }

        [DataMember(Code = (byte)COU_ParameterCode.Paycoin, IsOptional = false)]
        public long Paycoin { get; set; }
    }
}
