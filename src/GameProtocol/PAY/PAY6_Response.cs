/*
 * Builds the PAY6 response, which has the same members as PAY4: a required Msg string and long
 * CashGold and CashSilver values, each under its PAY_ParameterCode key. Only the CodeRun tag,
 * PAY6, tells the two apart.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
	public class PAY6_Response : ResponseBase
	{
		public PAY6_Response()
		{
			CodeRun = "PAY6";
		}
		public PAY6_Response(Dictionary<byte, object> data)
            : base(data)
        {
			CodeRun = "PAY6";
        }
        /// <summary>
        /// Request PAY 6
        /// </summary>
        [DataMember(Code = (byte)PAY_ParameterCode.Msg, IsOptional = false)]
		public string Msg  { get; set; }
		[DataMember(Code = (byte)PAY_ParameterCode.CashGold, IsOptional = false)]
		public long CashGold  { get; set; }
		[DataMember(Code = (byte)PAY_ParameterCode.CashSilver, IsOptional = false)]
		public long CashSilver  { get; set; }
	}
}
