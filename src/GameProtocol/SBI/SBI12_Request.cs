/*
 * Request tagged "SBI12" that carries a single required boolean under the LockTable parameter
 * code, exposed through a property named Lock rather than after its code.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.SBI
{
    public class SBI12_Request : RequestBase
    {
        public SBI12_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI12_Request()
        {
            CodeRun = "SBI12";
        }

        [DataMember(Code = (byte)ParameterCode.LockTable, IsOptional = false)]
        public bool Lock { get; set; }
    }
}
