/*
 * Request tagged GME10 that names an item, its price and the receiving player under codes 26, 24
 * and 27, all of them required.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
	public class GME10_Request : MessageBase
	{
	    public GME10_Request(IRpcProtocol protocol, OperationRequest operationRequest)
	        : base(protocol, operationRequest)
	    {
	    }

	    public GME10_Request()
	    {
	        CodeRun = "GME10";
	    }

	    #region Properties

		[DataMember(Code = (byte)GME_ParameterCode.ItemId, IsOptional = false)]
		 public string ItemId{ get; set; }

		/// <summary>
		/// Price is a long, so it holds values beyond the int range.
		/// </summary>
		[DataMember(Code = (byte)GME_ParameterCode.Price, IsOptional = false)]
		 public long Price{ get; set; }

		[DataMember(Code = (byte)27, IsOptional = false)]
		 public string PlayerTo{ get; set; }

		#endregion
	} 
}
