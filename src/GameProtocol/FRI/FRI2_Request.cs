/*
 * Request tagged FRI2 that pairs a name with a yes-or-no Accept flag under codes 14 and 15. Code
 * 14 is the same key FRI1 uses for Uname.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.FRI
{
	public class FRI2_Request : MessageBase
	{
	    public FRI2_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public FRI2_Request()
	    {
	        CodeRun = "FRI2";
	    }

	    #region Properties

		[DataMember(Code = (byte)FRI_ParameterCode.Uname, IsOptional = false)]
		 public string Uname{ get; set; }

		[DataMember(Code = (byte)FRI_ParameterCode.Accept, IsOptional = false)]
		 public bool Accept{ get; set; }

		#endregion
	} 
}
