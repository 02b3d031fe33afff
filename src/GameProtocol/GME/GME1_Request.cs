/*
 * Request tagged GME1 that carries only a required game id string under code 13. GME20 declares
 * the same single field under a different tag.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
	public class GME1_Request : MessageBase
	{
	    public GME1_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public GME1_Request()
	    {
	        CodeRun = "GME1";
	    }

	    #region Properties

		[DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
		 public string GameId{ get; set; }

		#endregion
	} 
}
