/*
 * Request tagged GME23 that carries one required boolean, Jackpot, under code 40. Only the
 * parameterless constructor sets CodeRun; the protocol-and-request constructor leaves it to
 * MessageBase.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
	public class GME23_Request : MessageBase
	{
	    public GME23_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public GME23_Request()
	    {
	        CodeRun = "GME23";
	    }

	    #region Properties

		[DataMember(Code = (byte)GME_ParameterCode.Jackpot, IsOptional = false)]
		 public bool Jackpot{ get; set; }

		#endregion
	} 
}
