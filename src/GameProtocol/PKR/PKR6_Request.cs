/*
 * Defines a request whose only payload is the required user-action flag, sent under code 21 as in
 * PKR3.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

using GameProtocol.Protocol;
namespace GameProtocol.PKR 
{
	public class PKR6_Request : MessageBase
	{
		public PKR6_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
		{
		}
		public PKR6_Request()
		{
			CodeRun = "PKR6";
		}

        [DataMember(Code = (byte)PKR_ParameterCode.IsUserAction, IsOptional = false)]
        public bool IsUserAction { get; set; }
	}
}
