/*
 * Carries a request tagged PRX113 whose only value is a required path under key 10.
 */
using Photon.SocketServer.Rpc;

namespace GameProtocol.PRX
{
    public class PRX_CashoutHistory_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX_CashoutHistory_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_CashoutHistory_Request()
        {
            // The parameterless constructor sets only the tag, so Path stays null until the caller
            // assigns it.
            this.CodeRun = "PRX113";
        }

        #endregion
        #region Properties

        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }


        #endregion
    }
}
