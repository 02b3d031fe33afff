/*
 * Defines the GME9 request, which carries only a table id under code 0x0e, the same code that GME4
 * uses for its table id.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME9_Request : MessageBase
    {
        public GME9_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public GME9_Request()
        {
            this.CodeRun = "GME9";
        }
    
        [DataMember(Code = (byte)GME_ParameterCode.TableId, IsOptional = false)]
        public string TableId { get; set; }
    }
}
