/*
 * Carries a request tagged PRX104 holding a path under key 10 and a function under key 14, both
 * required.
 */
using Photon.SocketServer.Rpc;

namespace GameProtocol.PRX
{
    public class PRX_ANNSCATE_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX_ANNSCATE_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_ANNSCATE_Request()
        {
            this.CodeRun = "PRX104";
        }

        #endregion
        #region Properties

        /// <summary>
        /// Key 10 holds the path in every message here, so changing it means changing the side that
        /// reads these requests too.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }

        [DataMember(Code = (byte)ParameterCode.Function, IsOptional = false)]
        public string Function { get; set; }
        #endregion

    }
}
