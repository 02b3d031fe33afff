/*
 * Request tagged "SBI6" that identifies only a table, sending its TableId string as a required
 * parameter under the TableId code.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.SBI
{
    public class SBI6_Request : RequestBase
    {
        public SBI6_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI6_Request()
        {
            CodeRun = "SBI6";
        }


        [DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
        public string TableId { get; set; }
    }
}
