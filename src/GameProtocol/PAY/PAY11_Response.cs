/*
 * Builds the PAY11 response, which carries two required long balances, CashGold and CashSilver,
 * under their PAY_ParameterCode keys. Both constructors set the tag, and the dictionary
 * constructor sets it after the base has run.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
	public class PAY11_Response : ResponseBase
	{
		public PAY11_Response()
		{
			CodeRun = "PAY11";
		}
		public PAY11_Response(Dictionary<byte, object> data)
            : base(data)
        {
			CodeRun = "PAY11";
        }
        /// <summary>
        /// Request PAY 11
        /// </summary>
        [DataMember(Code = (byte)PAY_ParameterCode.CashGold, IsOptional = false)]
		public long CashGold  { get; set; }
		[DataMember(Code = (byte)PAY_ParameterCode.CashSilver, IsOptional = false)]
		public long CashSilver  { get; set; }
	}
}
