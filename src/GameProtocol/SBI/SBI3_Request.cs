/*
 * Request tagged "SBI3" that carries one required Ready value, typed as int rather than bool, so
 * this class places no limit on which numbers are sent.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.SBI
{
    public class SBI3_Request : RequestBase
    {
        public SBI3_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI3_Request()
        {
            CodeRun = "SBI3";
        }

        [DataMember(Code = (byte)ParameterCode.Ready, IsOptional = false)]
        public int Ready { get; set; }
    }
}
