/*
 * Carries a request tagged PRX102 with a required path under key 10 as its only value.
 */
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
namespace GameProtocol.PRX
{
    public class PRX_TOPINCATE_Requestt : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        /// <summary>
        /// The class name ends in Requestt, so code that refers to it must use that spelling.
        /// </summary>
        public PRX_TOPINCATE_Requestt(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_TOPINCATE_Requestt()
        {
            this.CodeRun = "PRX102";
        }

        #endregion

        #region Properties

        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }

        #endregion
    }
}
