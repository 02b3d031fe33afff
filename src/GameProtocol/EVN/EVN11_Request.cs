/*
 * Event request with command code "EVN11" that sends one required int, SpinBuy, under parameter
 * key 13.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN11_Request : MessageBase
    {
        public EVN11_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public EVN11_Request()
        {
            CodeRun = "EVN11";
        }

        /// <summary>
        /// IsOptional = false marks key 13 as required when Photon reads the request.
        /// </summary>
        [DataMember(Code = (byte)13, IsOptional = false)]
        public int SpinBuy { get; set; }
    }
}
