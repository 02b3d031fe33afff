/*
 * Carries a response with a bet, the player's cash and cash-in, the action id and name, whether
 * the round ended, the next player, and the CenterCash amounts as an array of longs.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PKR
{
    public class PKR5_Response : Protocol.ResponseBase
    {
        public PKR5_Response()
        {
            CodeRun = "PKR5";
        }

        public PKR5_Response(Dictionary<byte, object> data) : base(data) {
            CodeRun = "PKR5";
        }
        [DataMember(Code = (byte)PKR_ParameterCode.CashBet, IsOptional = false)]
        public long CashBet { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.Cash, IsOptional = false)]
        public long Cash { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.Cashin, IsOptional = false)]
        public long Cashin { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.ActionId, IsOptional = false)]
        public int ActionId { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.ActionName, IsOptional = false)]
        public string ActionName { set; get; }

        /// <summary>
        /// IsEndRound uses code 26, the same key PKR6_Push and PKR6_Response use for it.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.IsEndRound, IsOptional = false)]
        public bool IsEndRound { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.NextPlayer, IsOptional = false)]
        public string NextPlayer { set; get; }

        /// <summary>
        /// CenterCash is an array of longs under code 27, the same key the PKR6 messages use.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.CenterCash, IsOptional = false)]
        public long[] CenterCash { set; get; }      
   }
}
