/*
 * Response for code "FRI3" that reports an invited-friends count, a Facebook friend total, a bonus
 * amount, a post-bonus total, an update flag and an invite type. All six are required parameters.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.FRI
{
    public class FRI3_Response : ResponseBase
    {
        public FRI3_Response()
        {
            CodeRun = "FRI3";
        }

        public FRI3_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "FRI3";
        }

        [DataMember(Code = (byte)FRI_ParameterCode.NumInvitedFriends, IsOptional = false)]
        public int NumInvitedFriends { get; set; }

        [DataMember(Code = (byte)FRI_ParameterCode.TotalFriendsFacebook, IsOptional = false)]
        public int TotalFriendsFacebook { get; set; }

        [DataMember(Code = (byte)FRI_ParameterCode.BonusInviteFriendFB, IsOptional = false)]
        public long BonusInviteFriendFB { get; set; }

        /// <summary>
        /// This key is the literal 25, not an FRI_ParameterCode member like its neighbours, so
        /// renumbering that enum will not move it.
        /// </summary>
        [DataMember(Code = 25, IsOptional = false)]
        public long TotalAfterBonus { get; set; }

        [DataMember(Code = (byte)FRI_ParameterCode.Update, IsOptional = false)]
        public bool Update { get; set; }

        [DataMember(Code = (byte)FRI_ParameterCode.InviteType, IsOptional = false)]
        public int InviteType { get; set; }

    }
}
