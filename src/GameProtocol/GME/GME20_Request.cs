/*
 * Request tagged GME20 with the same single game id field, under code 13, as GME1. Only the
 * CodeRun string that its parameterless constructor sets is different.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
	public class GME20_Request : MessageBase
	{
	    public GME20_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public GME20_Request()
	    {
	        CodeRun = "GME20";
	    }

	    #region Properties

		[DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
		 public string GameId{ get; set; }

		#endregion
	} 
}
