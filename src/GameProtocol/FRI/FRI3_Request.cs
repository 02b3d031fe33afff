/*
 * Request tagged FRI3 that carries three required integers, NumInvitedFriends,
 * TotalFriendsFacebook and InviteType, under codes 16, 20 and 22.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.FRI
{
	public class FRI3_Request : MessageBase
	{
	    public FRI3_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public FRI3_Request()
	    {
	        CodeRun = "FRI3";
	    }

	    #region Properties

		[DataMember(Code = (byte)FRI_ParameterCode.NumInvitedFriends, IsOptional = false)]
		 public int NumInvitedFriends{ get; set; }

		[DataMember(Code = (byte)FRI_ParameterCode.TotalFriendsFacebook, IsOptional = false)]
		 public int TotalFriendsFacebook{ get; set; }

		/// <summary>
		/// Code 22 is also InviteType in FRI6, and code 20 is also TotalFriendsFacebook in FRI4.
		/// </summary>
		[DataMember(Code = (byte)FRI_ParameterCode.InviteType, IsOptional = false)]
		 public int InviteType{ get; set; }

		#endregion
	} 
}
