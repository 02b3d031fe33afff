/*
 * Carries a request tagged PRX105 with four required strings and one required integer, each stored
 * under its own byte key.
 */
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
namespace GameProtocol.PRX
{
    public class PRX_ANNSDETAIL_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX_ANNSDETAIL_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_ANNSDETAIL_Request()
        {
            this.CodeRun = "PRX105";
        }

        #endregion
        #region Properties

        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }

        [DataMember(Code = (byte)ParameterCode.Function, IsOptional = false)]
        public string Function { get; set; }

        [DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }

        [DataMember(Code = (byte)ParameterCode.CId, IsOptional = false)]
        public string CId { get; set; }

        /// <summary>
        /// NumGet is an int, so it is never null and reads 0 until assigned; key 46 must stay
        /// distinct from the other keys in this message, or two values would land on the same
        /// entry.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.NumGet, IsOptional = false)]
        public int NumGet { get; set; }

        #endregion
    }
}
