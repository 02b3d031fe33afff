/*
 * Settings reply with two long values, CashInviteFriend under key 20 and Conversion under key 21.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;

namespace GameProtocol.CMN
{
    public class CMN2_Response : ResponseBase
    {
        public CMN2_Response()
        {
            CodeRun = "CMN2";
        }
        public CMN2_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "CMN2";
        }

        [DataMember(Code = (byte)CMN_ParameterCode.CashInviteFriend, IsOptional = false)]
        public long CashInviteFriend { get; set; }
        [DataMember(Code = (byte)CMN_ParameterCode.Conversion, IsOptional = false)]
        public long Conversion { get; set; }
    }
}
