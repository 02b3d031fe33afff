/*
 * Carries the "PAY12" request with a string identifier and an integer type code, both required.
 */
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PAY
{
	public class PAY12_Request : MessageBase
	{
		public PAY12_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		public PAY12_Request()
		{
		    CodeRun = "PAY12";

		}
		/// <summary>
		/// Keys 12 and 34 need only be unique within this message; other requests reuse key 12 for
		/// different members.
		/// </summary>
		[DataMember(Code=(byte)PAY_ParameterCode.Id , IsOptional=false)]
		public string Id
		{
			get;set;
		}
		[DataMember(Code=(byte)PAY_ParameterCode.PayType , IsOptional=false)]
		public int PayType
		{
			get;set;
		}
	}

}
