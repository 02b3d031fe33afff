/*
 * Carries a request tagged PRX115 with a path, a username, a GCMRegId, an OS string and an integer
 * APIVersion, all required, under keys 10, 13, 41, 42 and 43.
 */
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
namespace GameProtocol.PRX
{
    public class PRX_GCMSendId_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX_GCMSendId_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX_GCMSendId_Request()
        {
            this.CodeRun = "PRX115";
        }

        #endregion
        #region Properties

        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }

        [DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }

        [DataMember(Code = (byte)(41), IsOptional = false)]
        public string GCMRegId { get; set; }

        [DataMember(Code = (byte)ParameterCode.OS, IsOptional = false)]
        public string OS { get; set; }

        /// <summary>
        /// APIVersion is an int, so it reads 0 until set; keys 41 to 43 appear only in this message
        /// among those here.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.APIVersion, IsOptional = false)]
        public int APIVersion { get; set; }
        #endregion
    }
}
