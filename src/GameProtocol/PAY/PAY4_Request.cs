/*
 * Carries the "PAY4" request with four required values: a method identifier, two card strings and
 * an integer cash type.
 */
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PAY
{
	public class PAY4_Request : MessageBase
	{
		public PAY4_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		public PAY4_Request()
		{
		    CodeRun = "PAY4";

		}
		[DataMember(Code=(byte)12 , IsOptional=false)]
		public string MethodId
		{
			get;set;
		}
		/// <summary>
		/// Seri and CardNumber are strings, so any leading zeros in the entered values are kept.
		/// </summary>
		[DataMember(Code=(byte)15 , IsOptional=false)]
		public string Seri
		{
			get;set;
		}
		[DataMember(Code=(byte)PAY_ParameterCode.CardNumber , IsOptional=false)]
		public string CardNumber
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
