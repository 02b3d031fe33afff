/*
 * Push message GME24 announcing a jackpot win: the amount won, the new total pot, a cash figure,
 * the username and a display message, each a required member under its byte key.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.GME
{
    public class GME24_Push : MessageBase
    {
        public GME24_Push()
        {
            CodeRun = "GME24";
        }

        public GME24_Push(Dictionary<byte, object> dict) : base(dict)
        {
            CodeRun = "GME24";
        }

        [DataMember(Code = (byte)GME_ParameterCode.JackpotWin, IsOptional = false)]
        public long JackpotWin { get; set; }

        /// <summary>
        /// Key 41 matches TotalPot in GME23_Response, so both messages use the same key for the
        /// pot.
        /// </summary>
        [DataMember(Code = (byte)GME_ParameterCode.TotalPot, IsOptional = false)]
        public long TotalPot { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Cash, IsOptional = false)]
        public long Cash{ get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }

        [DataMember(Code = 15, IsOptional = false)]
        public string Message { get; set; }
    }
}
