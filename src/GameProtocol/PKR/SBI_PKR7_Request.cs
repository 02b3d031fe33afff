using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PKR
{
    public class SBI_PKR7_Request : GameProtocol.Protocol.MessageBase
    {
        public SBI_PKR7_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI_PKR7_Request()
        {
            CodeRun = "SBI_PKR7";
        }

        /// <summary>
        /// Key 11 matches SBI_PKR6_Request, whereas PKR7_Request carries no fields at all.
        /// </summary>
        [Photon.SocketServer.Rpc.DataMember(Code = (byte)11, IsOptional = false)]
        public string TableId
        {
            get;
            set;
        }

    }
}
