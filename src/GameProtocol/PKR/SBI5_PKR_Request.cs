using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PKR
{
    public class SBI5_PKR_Request : GameProtocol.Protocol.MessageBase
    {
        public SBI5_PKR_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI5_PKR_Request()
        {
            CodeRun = "SBI_PKR5";
        }

        /// <summary>
        /// Keys 55 and 56 match GameId and TableId in SBI2_PKR_Request.
        /// </summary>
        [Photon.SocketServer.Rpc.DataMember(Code = (byte)55, IsOptional = false)]
        public string GameId
        {
            get;
            set;
        }

        [Photon.SocketServer.Rpc.DataMember(Code = (byte)56, IsOptional = false)]
        public string TableId
        {
            get;
            set;
        }

        [Photon.SocketServer.Rpc.DataMember(Code = (byte)57, IsOptional = false)]
        public int Position
        {
            get;
            set;
        }

        [Photon.SocketServer.Rpc.DataMember(Code = (byte)58, IsOptional = false)]
        public int JType
        {
            get;
            set;
        }

    }
}
