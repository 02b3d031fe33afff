/*
 * Request tagged FRI1 that carries one required string, Uname, under code 14. It is built empty
 * for sending, or from a protocol and a received request.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.FRI
{
	public class FRI1_Request : MessageBase
	{
	    public FRI1_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public FRI1_Request()
	    {
	        CodeRun = "FRI1";
	    }

	    #region Properties

		[DataMember(Code = (byte)FRI_ParameterCode.Uname, IsOptional = false)]
		 public string Uname{ get; set; }

		#endregion
	} 
}
