/*
 * Carries a request tagged PRX111 holding just a required path under key 10.
 */
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
namespace GameProtocol.PRX
{
    public class PRX_ItemsInExCate_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX_ItemsInExCate_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_ItemsInExCate_Request()
        {
            this.CodeRun = "PRX111";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Path is the only member and starts null; since it is required, the request is incomplete
        /// until it is set.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }
        #endregion
    }
}
