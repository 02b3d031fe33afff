/*
 * Carries a request tagged PRX106 with the same four strings as the PRX105 request, plus two
 * integers, Number and Start, under keys 16 and 17.
 */
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
namespace GameProtocol.PRX
{
    public class PRX_ANNSINCATE_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX_ANNSINCATE_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_ANNSINCATE_Request()
        {
            this.CodeRun = "PRX106";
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
        /// Both integers default to 0, so a request built without assigning them holds Number 0 and
        /// Start 0 rather than leaving them empty.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Number, IsOptional = false)]
        public int Number { get; set; }

        [DataMember(Code = (byte)ParameterCode.Start, IsOptional = false)]
        public int Start { get; set; }
        #endregion
    }
}
