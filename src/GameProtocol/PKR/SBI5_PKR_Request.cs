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
        [Photon.SocketServer.Rpc.DataMember(Code = (byte)PKR_ParameterCode.GameId, IsOptional = false)]
        public string GameId
        {
            get;
            set;
        }

        [Photon.SocketServer.Rpc.DataMember(Code = (byte)PKR_ParameterCode.TableId, IsOptional = false)]
        public string TableId
        {
            get;
            set;
        }

        [Photon.SocketServer.Rpc.DataMember(Code = (byte)PKR_ParameterCode.Position, IsOptional = false)]
        public int Position
        {
            get;
            set;
        }

        [Photon.SocketServer.Rpc.DataMember(Code = (byte)PKR_ParameterCode.JType, IsOptional = false)]
        public int JType
        {
            get;
            set;
        }

    }
}
