/*
 * Request tagged GME21 that carries a game id under code 13 and an event id under code 38, both
 * required. It is built empty for sending, or from a received request.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
	public class GME21_Request : MessageBase
	{
	    public GME21_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public GME21_Request()
	    {
	        CodeRun = "GME21";
	    }

	    #region Properties

		[DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
		 public string GameId{ get; set; }

		[DataMember(Code = (byte)GME_ParameterCode.EventId, IsOptional = false)]
		 public string EventId{ get; set; }

		#endregion
	} 
}
