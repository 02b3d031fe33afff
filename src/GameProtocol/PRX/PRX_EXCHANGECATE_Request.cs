/*
 * Carries a request tagged PRX110 holding just a required path under key 10.
 */
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
namespace GameProtocol.PRX
{
    public class PRX_EXCHANGECATE_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        /// <summary>
        /// This constructor hands the protocol and received request straight to MessageBase and
        /// sets no tag itself.
        /// </summary>
        public PRX_EXCHANGECATE_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_EXCHANGECATE_Request()
        {
            this.CodeRun = "PRX110";
        }

        #endregion
        #region Properties

        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }
        #endregion
    }
}
