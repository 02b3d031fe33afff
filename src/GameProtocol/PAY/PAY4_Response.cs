/*
 * Builds the PAY4 response, which carries a required Msg together with long CashGold and
 * CashSilver balances under PAY_ParameterCode keys. The dictionary constructor sets CodeRun to
 * PAY4 after the base constructor has run.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
	public class PAY4_Response : ResponseBase
	{
		public PAY4_Response()
		{
			CodeRun = "PAY4";
		}
		public PAY4_Response(Dictionary<byte, object> data)
            : base(data)
        {
			CodeRun = "PAY4";
        }
        /// <summary>
        /// Request  PAY4
        /// </summary>
        [DataMember(Code = (byte)PAY_ParameterCode.Msg, IsOptional = false)]
		public string Msg  { get; set; }
		[DataMember(Code = (byte)PAY_ParameterCode.CashGold, IsOptional = false)]
		public long CashGold  { get; set; }
		[DataMember(Code = (byte)PAY_ParameterCode.CashSilver, IsOptional = false)]
		public long CashSilver  { get; set; }
	}
}
