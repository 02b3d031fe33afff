/*
 * Request tagged GME0 that carries one required chat message string under code 10, the same key
 * FRI0 uses for its filter string.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
	public class GME0_Request : MessageBase
	{
	    public GME0_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public GME0_Request()
	    {
	        CodeRun = "GME0";
	    }

	    #region Properties

		[DataMember(Code = (byte)GME_ParameterCode.ChatMsg, IsOptional = false)]
		 public string ChatMsg{ get; set; }

		#endregion
	} 
}
