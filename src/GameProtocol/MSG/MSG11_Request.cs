/*
 * Holds the MSG11 request, with one required string, SendMsg, under code 0x0a; MSG11 is the only
 * command code of five characters among these messages.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.MSG
{
    public class MSG11_Request : MessageBase
    {
        public MSG11_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public MSG11_Request()
        {
            this.CodeRun = "MSG11";
        }
    
        [DataMember(Code = (byte)MSG_ParameterCode.SendMsg, IsOptional = false)]
        public string SendMsg { get; set; }
    }
}
