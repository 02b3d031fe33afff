/*
 * Response to COU1 (cancel an exchange request) with the player's silver after the refund;
 * ErrorMsg holds the text shown to the player when the cancel fails.
 */
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.COU
{
    public class COU1_Response : ResponseBase
    {
        public COU1_Response()
        {
            CodeRun = "COU1";
        }

        public COU1_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "COU1";
        }

        /// <summary>
        /// Key 12 is COU_ParameterCode.UserCash, as in COU0_Response; the history view stores this
        /// value as the player's silver.
        /// </summary>
        [DataMember(Code = (byte)12, IsOptional = false)]
        public long Cash { get; set; }
    }
}
