using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PKR
{
    public class SBI2_PKR_Request : GameProtocol.Protocol.MessageBase
    {
        public SBI2_PKR_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI2_PKR_Request()
        {
            CodeRun = "SBI_PKR2";
        }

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

        /// <summary>
        /// Key 58 is the same key that SBI5_PKR_Request uses for its JType field.
        /// </summary>
        [Photon.SocketServer.Rpc.DataMember(Code = (byte)58, IsOptional = false)]
        public int JoinType
        {
            get;
            set;
        }

        [Photon.SocketServer.Rpc.DataMember(Code = (byte)PKR_ParameterCode.Password, IsOptional = false)]
        public string Password
        {
            get;
            set;
        }

    }
}
