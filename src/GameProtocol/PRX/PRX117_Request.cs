/*
 * Carries a request tagged PRX117 with three required strings under keys 14, 13 and 15, the same
 * keys that name these values in the other messages.
 */
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
namespace GameProtocol.PRX
{
    public class PRX117_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX117_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX117_Request()
        {
            // Only this constructor assigns CodeRun; the one taking an OperationRequest leaves it
            // to MessageBase.
            this.CodeRun = "PRX117";
        }

        #endregion

        #region Properties


        [DataMember(Code = (byte)ParameterCode.Function, IsOptional = false)]
        public string Function { get; set; }

        [DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }

        [DataMember(Code = (byte)ParameterCode.CId, IsOptional = false)]
        public string CId { get; set; }
        #endregion
    }
}
