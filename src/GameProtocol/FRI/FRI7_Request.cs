/*
 * Request tagged FRI7 that carries an array of social-network user strings under code 26 and a
 * full name under code 28.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.FRI
{
	public class FRI7_Request : MessageBase
	{
	    public FRI7_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public FRI7_Request()
	    {
	        CodeRun = "FRI7";
	    }

	    #region Properties

		/// <summary>
		/// This field is an array, whereas FRI4 puts a single string under this code.
		/// </summary>
		[DataMember(Code = (byte)FRI_ParameterCode.ListFBUsers, IsOptional = false)]
		 public string[] ListFBUsers{ get; set; }

		[DataMember(Code = (byte)FRI_ParameterCode.FBFullname, IsOptional = false)]
		 public string FBFullname{ get; set; }

		#endregion
	} 
}
