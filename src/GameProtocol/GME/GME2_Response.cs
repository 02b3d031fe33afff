/*
 * Response GME2 returning a tool id, gold and silver balances, an action number, a status number
 * and a message text, all required members under their byte keys.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.GME
{
    public class GME2_Response : ResponseBase
    {
        public GME2_Response()
        {
            CodeRun = "GME2";
        }
        public GME2_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "GME2";
        }

        [DataMember(Code = (byte)GME_ParameterCode.ToolId, IsOptional = false)]
        public string ToolId { get; set; }

        /// <summary>
        /// Gold and silver use keys 51 and 52 here, not 25 and 26 as in the login responses, so
        /// keys must be read for each message type.
        /// </summary>
        [DataMember(Code = (byte)GME_ParameterCode.CashGold, IsOptional = false)]
        public long CashGold { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.CashSilver, IsOptional = false)]
        public long CashSilver { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Action, IsOptional = false)]
        public int Action { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Status, IsOptional = false)]
        public int Status { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Msg, IsOptional = false)]
        public string Msg { get; set; }
    }
}
