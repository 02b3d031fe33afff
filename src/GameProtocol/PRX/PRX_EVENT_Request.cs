/*
 * Carries a request tagged PRX108 whose only value is a required path under key 10.
 */
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
namespace GameProtocol.PRX
{
    public class PRX_EVENT_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX_EVENT_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_EVENT_Request()
        {
            this.CodeRun = "PRX108";
        }

        #endregion
        #region Properties

        /// <summary>
        /// IsOptional is false, which marks the path as required when the request's parameters are
        /// checked.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }
        #endregion
    }
}
