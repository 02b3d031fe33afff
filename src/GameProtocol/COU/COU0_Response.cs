/*
 * Response to COU0 (exchange coins for an item) with the player's silver after the exchange;
 * ErrorMsg holds the text shown to the player.
 */
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.COU
{
    public class COU0_Response : ResponseBase
    {
        public COU0_Response()
        {
            CodeRun = "COU0";
        }

        public COU0_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "COU0";
        }

        /// <summary>
        /// Key 12 is COU_ParameterCode.UserCash, the one cash code of the COU enum; the exchange
        /// view stores this value as the player's silver.
        /// </summary>
        [DataMember(Code = (byte)12, IsOptional = false)]
        public long Cash { get; set; }
    }
}
