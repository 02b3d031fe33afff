/*
 * Carries the GME7 request, which pairs a user name with an int position under codes 0x0b and
 * 0x0c; both are required.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME7_Request : MessageBase
    {
        public GME7_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public GME7_Request()
        {
            this.CodeRun = "GME7";
        }
    
        [DataMember(Code = (byte)GME_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }
        /// <summary>
        /// Position is a plain int, and this class puts no range check on it.
        /// </summary>
        [DataMember(Code = (byte)GME_ParameterCode.Position, IsOptional = false)]
        public int Position { get; set; }
    }
}
