/*
 * Request tagged FRI6 that carries only the integer InviteType under code 22, the same key FRI3
 * uses for it, as a required parameter.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.FRI
{
	public class FRI6_Request : MessageBase
	{
	    public FRI6_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public FRI6_Request()
	    {
	        CodeRun = "FRI6";
	    }

	    #region Properties

		[DataMember(Code = (byte)FRI_ParameterCode.InviteType, IsOptional = false)]
		 public int InviteType{ get; set; }

		#endregion
	} 
}
