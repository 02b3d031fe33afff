/*
 * Carries a request tagged PRX112 holding just a required path under key 10.
 */
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
namespace GameProtocol.PRX
{
    public class PRX_ExHistory_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX_ExHistory_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_ExHistory_Request()
        {
            // PRX112 sits between the PRX111 and PRX113 tags of PRX_ItemsInExCate_Request and
            // PRX_CashoutHistory_Request; no two classes here share a tag.
            this.CodeRun = "PRX112";
        }

        #endregion
        #region Properties

        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }
        #endregion
    }
}
