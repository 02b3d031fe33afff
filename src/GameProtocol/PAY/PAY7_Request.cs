/*
 * Carries the "PAY7" request with a product id, receipt data, transaction id, purchase date,
 * quantity and cash type, all required.
 */
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
namespace GameProtocol.PAY
{
	public class PAY7_Request : MessageBase
	{
		public PAY7_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol,operationRequest)
		{
		}

		public PAY7_Request()
		{
		    CodeRun = "PAY7";

		}
		/// <summary>
		/// Values are matched by key, not by declaration order, so key 25 coming before key 22 has
		/// no effect.
		/// </summary>
		[DataMember(Code=(byte)PAY_ParameterCode.ProductId , IsOptional=false)]
		public string ProductId
		{
			get;set;
		}
		[DataMember(Code=(byte)PAY_ParameterCode.ReceiptData , IsOptional=false)]
		public string ReceiptData
		{
			get;set;
		}
		[DataMember(Code=(byte)PAY_ParameterCode.TransactionId , IsOptional=false)]
		public string TransactionId
		{
			get;set;
		}
		/// <summary>
		/// PurchaseDate travels as a string; nothing here parses or checks its format.
		/// </summary>
		[DataMember(Code=(byte)PAY_ParameterCode.PurchaseDate , IsOptional=false)]
		public string PurchaseDate
		{
			get;set;
		}
		[DataMember(Code=(byte)PAY_ParameterCode.Quantity , IsOptional=false)]
		public int Quantity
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
