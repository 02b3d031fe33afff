/*
 * Builds the PAY7 response, which has the same Msg, CashGold and CashSilver members as PAY4 and
 * PAY6 under the same PAY_ParameterCode keys. Only the CodeRun tag, set to PAY7 in both
 * constructors, sets it apart.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
	public class PAY7_Response : ResponseBase
	{
		public PAY7_Response()
		{
			CodeRun = "PAY7";
		}
		public PAY7_Response(Dictionary<byte, object> data)
            : base(data)
        {
			CodeRun = "PAY7";
        }
        /// <summary>
        /// Request PAY 7
        /// </summary>
        [DataMember(Code = (byte)PAY_ParameterCode.Msg, IsOptional = false)]
		public string Msg  { get; set; }
		[DataMember(Code = (byte)PAY_ParameterCode.CashGold, IsOptional = false)]
		public long CashGold  { get; set; }
		[DataMember(Code = (byte)PAY_ParameterCode.CashSilver, IsOptional = false)]
		public long CashSilver  { get; set; }
	}
}
