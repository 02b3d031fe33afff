/*
 * Holds a push and a response about a player's action. Both give the action id and name, whether
 * the round ended, the next player and the CenterCash array. The push also names the acting player
 * and says whether raising is allowed, while the response instead flags whether the action was the
 * user's.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PKR
{
    public class PKR6_Push : Protocol.MessageBase
    {
        public PKR6_Push()
        {
            CodeRun = "PKR6";
        }

        public PKR6_Push(Dictionary<byte, object> dict) : base(dict) {
            CodeRun = "PKR6";
        }
        /// <summary>
        /// PlayerName uses code 13, as in PKR3_Push.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.PlayerName, IsOptional = false)]
        public string PlayerName { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.ActionId, IsOptional = false)]
        public int ActionId { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.ActionName, IsOptional = false)]
        public string ActionName { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.IsEndRound, IsOptional = false)]
        public bool IsEndRound { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.NextPlayer, IsOptional = false)]
        public string NextPlayer { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.CenterCash, IsOptional = false)]
        public long[] CenterCash { set; get; }

        /// <summary>
        /// Raisable uses code 59, which no other message in this set uses.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.Raisable, IsOptional = false)]
        public bool Raisable { set; get; }       
    }

    /// <summary>
    /// The response drops PlayerName and Raisable and adds IsUserAction, keeping the other shared
    /// codes unchanged.
    /// </summary>
    public class PKR6_Response : Protocol.ResponseBase
    {
        public PKR6_Response()
        {
            CodeRun = "PKR6";
        }

        public PKR6_Response(Dictionary<byte, object> data) : base(data) {
            CodeRun = "PKR6";
        }
        [DataMember(Code = (byte)PKR_ParameterCode.ActionId, IsOptional = false)]
        public int ActionId { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.ActionName, IsOptional = false)]
        public string ActionName { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.IsEndRound, IsOptional = false)]
        public bool IsEndRound { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.NextPlayer, IsOptional = false)]
        public string NextPlayer { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.CenterCash, IsOptional = false)]
        public long[] CenterCash { set; get; }

        /// <summary>
        /// IsUserAction shares code 21 with PKR3_Response.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.IsUserAction, IsOptional = false)]
        public bool IsUserAction { set; get; }     
    }
}
