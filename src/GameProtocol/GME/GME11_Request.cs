/*
 * Request tagged GME11 that sends a language string under code 29 and a game id under code 13, the
 * same game-id key that GME1, GME20 and GME21 use.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
	public class GME11_Request : MessageBase
	{
	    public GME11_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public GME11_Request()
	    {
	        CodeRun = "GME11";
	    }

	    #region Properties

		[DataMember(Code = (byte)GME_ParameterCode.Language, IsOptional = false)]
		 public string Language{ get; set; }

		[DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
		 public string GameId{ get; set; }

		#endregion
	} 
}
