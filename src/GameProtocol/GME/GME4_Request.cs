/*
 * Carries the GME4 request: a user name, a table id and an int option, all of them required.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME4_Request : MessageBase
    {
        public GME4_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public GME4_Request()
        {
            this.CodeRun = "GME4";
        }
    
        /// <summary>
        /// Username uses code 0x0b here but 0x0a in the LGI messages, so take the key from this
        /// class and not from another message with the same field name.
        /// </summary>
        [DataMember(Code = (byte)GME_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.TableId, IsOptional = false)]
        public string TableId { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.Option, IsOptional = false)]
        public int Option { get; set; }
    }
}
