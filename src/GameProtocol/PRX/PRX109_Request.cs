/*
 * Carries a request tagged PRX109 whose five required values each travel under a fixed byte key,
 * with one key holding a whole array of usernames.
 */
using Photon.SocketServer.Rpc;

namespace GameProtocol.PRX
{
    public class PRX109_Request : GameProtocol.Protocol.MessageBase
    {

        #region Constructors

        public PRX109_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public PRX109_Request()
        {
            this.CodeRun = "PRX109";
        }

        #endregion
        #region Properties

        [DataMember(Code = (byte)ParameterCode.Path, IsOptional = false)]
        public string Path { get; set; }

        [DataMember(Code = (byte)ParameterCode.Function, IsOptional = false)]
        public string Function { get; set; }

        /// <summary>
        /// Key 13 holds a string array here, while the other messages send a single string under
        /// the same key, so code reading this message must expect an array.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
        public string[] Username { get; set; }

        [DataMember(Code = (byte)ParameterCode.Title, IsOptional = false)]
        public string Title { get; set; }

        [DataMember(Code = (byte)ParameterCode.Content, IsOptional = false)]
        public string Content { get; set; }


        #endregion

    }
}
