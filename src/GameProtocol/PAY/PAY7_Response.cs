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
        [DataMember(Code = 14, IsOptional = false)]
		public string Msg  { get; set; }
		[DataMember(Code = 32, IsOptional = false)]
		public long CashGold  { get; set; }
		[DataMember(Code = 33, IsOptional = false)]
		public long CashSilver  { get; set; }
	}
}
