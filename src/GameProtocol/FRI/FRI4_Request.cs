/*
 * Request tagged FRI4 that carries social-network users as one string, together with their total
 * count, under codes 26 and 20.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.FRI
{
	public class FRI4_Request : MessageBase
	{
	    public FRI4_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public FRI4_Request()
	    {
	        CodeRun = "FRI4";
	    }

	    #region Properties

		/// <summary>
		/// Code 26 holds a single string here, while FRI7 sends an array under the same code.
		/// </summary>
		[DataMember(Code = (byte)FRI_ParameterCode.ListFBUsers, IsOptional = false)]
		 public string ListFBUsers{ get; set; }

		[DataMember(Code = (byte)FRI_ParameterCode.TotalFriendsFacebook, IsOptional = false)]
		 public int TotalFriendsFacebook{ get; set; }

		#endregion
	} 
}
