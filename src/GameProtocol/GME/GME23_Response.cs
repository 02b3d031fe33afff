/*
 * Response GME23 carrying a jackpot flag and the total pot, both required members under keys 40
 * and 41. The constructors set CodeRun after the base constructor has run, so it always ends as
 * GME23.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.GME
{
    public class GME23_Response : ResponseBase
    {
        public GME23_Response()
        {
            CodeRun = "GME23";
        }

        public GME23_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "GME23";
        }

        [DataMember(Code = (byte)GME_ParameterCode.Jackpot, IsOptional = false)]
        public bool Jackpot { get; set; }

		[DataMember(Code = (byte)GME_ParameterCode.TotalPot, IsOptional = false)]
		public long TotalPot { get; set; }
    }
}
