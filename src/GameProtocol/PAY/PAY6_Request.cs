/*
 * Carries the "PAY6" request with a signed data string, its signature and an integer cash type,
 * all required.
 */
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PAY
{
	public class PAY6_Request : MessageBase
	{
		public PAY6_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		public PAY6_Request()
		{
		    CodeRun = "PAY6";

		}
		/// <summary>
		/// Keys 20 and 21 carry the data and its signature as separate parameters; CashType reuses
		/// key 31 as in PAY4 and PAY7.
		/// </summary>
		[DataMember(Code=(byte)PAY_ParameterCode.SignedData , IsOptional=false)]
		public string SignedData
		{
			get;set;
		}
		[DataMember(Code=(byte)PAY_ParameterCode.Signature , IsOptional=false)]
		public string Signature
		{
			get;set;
		}
		[DataMember(Code=(byte)PAY_ParameterCode.CashType , IsOptional=false)]
		public int CashType
		{
			get;set;
		}
	}

}
