/*
 * Holds two messages about one bet or straddle action. The push tells the table who acted, with
 * the bet, straddle and cash-in amounts, the action id and name, and the next player. The response
 * carries the same amounts plus the player's total cash and whether the action was the user's.
 * Across these messages 19 is CashBet, 20 CashStraddle, 15 Cashin and 11 NextPlayer.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PKR
{
    public class PKR3_Push : Protocol.MessageBase
    {
        public PKR3_Push()
        {
            CodeRun = "PKR3";
        }

        public PKR3_Push(Dictionary<byte, object> dict) : base(dict) {
            CodeRun = "PKR3";
        }
        [DataMember(Code = (byte)PKR_ParameterCode.PlayerName, IsOptional = false)]
        public string  PlayerName{ set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.CashBet, IsOptional = false)]
        public long CashBet { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.CashStraddle, IsOptional = false)]
        public long CashStraddle { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.Cashin, IsOptional = false)]
        public long Cashin { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.NextPlayer, IsOptional = false)]
        public string NextPlayer { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.ActionId, IsOptional = false)]
        public int ActionId { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.ActionName, IsOptional = false)]
        public string ActionName { set; get; }  
    }

    /// <summary>
    /// Unlike the push, the response has no PlayerName but adds Cash under 22 and IsUserAction
    /// under 21.
    /// </summary>
    public class PKR3_Response : Protocol.ResponseBase
    {
        public PKR3_Response()
        {
            CodeRun = "PKR3";
        }

        public PKR3_Response(Dictionary<byte, object> data) : base(data) {
            CodeRun = "PKR3";
        }

        [DataMember(Code = (byte)PKR_ParameterCode.CashBet, IsOptional = false)]
        public long CashBet { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.CashStraddle, IsOptional = false)]
        public long CashStraddle { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.Cash, IsOptional = false)]
        public long Cash { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.Cashin, IsOptional = false)]
        public long Cashin { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.NextPlayer, IsOptional = false)]
        public string NextPlayer { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.ActionId, IsOptional = false)]
        public int ActionId { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.ActionName, IsOptional = false)]
        public string ActionName { set; get; }

        /// <summary>
        /// Code 21 is also used for IsUserAction in PKR6_Response.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.IsUserAction, IsOptional = false)]
        public bool IsUserAction { set; get; }

        /// <summary>
        /// Parse as json string.
        /// </summary>
        /// <returns>The json.</returns>
        public override string ToString()
        {
            // The text covers only CashBet, CashStraddle, Cash, NextPlayer and IsUserAction, and
            // it plays no part in transport.
            StringBuilder buffer = new StringBuilder("{");
            buffer.Append("CashBet :" + CashBet.ToString());
            buffer.Append("CashStraddle : " + CashStraddle.ToString());
            buffer.Append("cash : " + Cash.ToString());
            buffer.Append("cashin : " + NextPlayer);
            buffer.Append("IsUserAction : " + IsUserAction.ToString());

            return buffer.ToString();
        }
    }
}
