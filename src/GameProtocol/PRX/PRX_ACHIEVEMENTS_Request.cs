/*
 * Carries a request with a required path and username under keys 10 and 13.
 */
using Photon.SocketServer.Rpc;

namespace GameProtocol.PRX
{
    public class PRX_ACHIEVEMENTS_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX_ACHIEVEMENTS_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_ACHIEVEMENTS_Request()
        {
            // The tag is PRX107, although the class name carries no number, so look this message
            // up by this string rather than by its class name.
            this.CodeRun = "PRX107";
        }

        #endregion
        #region Properties

        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }

        [DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }
        #endregion
    }
}
