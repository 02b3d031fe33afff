/*
 * Request tagged FRI0 that carries a filter string and an integer player state under parameter
 * codes 10 and 11.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.FRI
{
	public class FRI0_Request : MessageBase
	{
	    public FRI0_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public FRI0_Request()
	    {
	        CodeRun = "FRI0";
	    }

	    #region Properties

		/// <summary>
		/// IsOptional false marks each of these two parameters as required.
		/// </summary>
		[DataMember(Code = (byte)FRI_ParameterCode.FilterString, IsOptional = false)]
		 public string FilterString{ get; set; }

		[DataMember(Code = (byte)FRI_ParameterCode.PlayerState, IsOptional = false)]
		 public int PlayerState{ get; set; }

		#endregion
	} 
}
