/*
 * Carries a request tagged PRX101, the lowest tag here, with a required path under key 10 as its
 * only value.
 */
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
namespace GameProtocol.PRX
{
    public class PRX_TOPCATE_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX_TOPCATE_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_TOPCATE_Request()
        {
            // Only this constructor assigns the tag; an instance built from an incoming
            // OperationRequest relies on MessageBase for CodeRun.
            this.CodeRun = "PRX101";
        }

        #endregion

        #region Properties

        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }

        #endregion
    }
}
