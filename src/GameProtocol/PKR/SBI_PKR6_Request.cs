using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PKR
{
    public class SBI_PKR6_Request : GameProtocol.Protocol.MessageBase
    {
        public SBI_PKR6_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI_PKR6_Request()
        {
            CodeRun = "SBI_PKR6";
        }

        /// <summary>
        /// TableId uses key 11 here, not the key 56 used by the join and seat requests.
        /// </summary>
        [Photon.SocketServer.Rpc.DataMember(Code = (byte)11, IsOptional = false)]
        public string TableId
        {
            get;
            set;
        }

    }
}
