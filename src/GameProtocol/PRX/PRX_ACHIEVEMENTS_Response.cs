/*
 * Response for code PRX107 that carries a player's achievement figures; each property is bound by
 * DataMember to a ParameterCode key and marked required.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// Player achievements.
    /// 
    /// CODE: PRX107
    /// </summary>
    public class PRX_ACHIEVEMENTS_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_ACHIEVEMENTS
        /// </summary>
        public PRX_ACHIEVEMENTS_Response()
        {
            CodeRun = "PRX107";
        }

        /// <summary>
        /// Response PRX_ACHIEVEMENTS client run
        /// </summary>
        /// <param name="data"></param>
        public PRX_ACHIEVEMENTS_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX107";
        }
        /// <summary>
        /// The wire key comes from the ParameterCode, not the property name: Path travels under
        /// ImageUrl. Exp, MExp, TotalHand, WHand and DHand likewise travel under ExpNow, ExpMax,
        /// TotalRound, WinRound and DrawingRound.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.ImageUrl, IsOptional = false)]
		public string Path { get; set; }
        
		[DataMember(Code = (byte)ParameterCode.Level, IsOptional = false)]
		public int Level { get; set; }
        
		[DataMember(Code = (byte)ParameterCode.ExpNow, IsOptional = false)]
		public int Exp { get; set; }
        
		[DataMember(Code = (byte)ParameterCode.ExpMax, IsOptional = false)]
		public int MExp { get; set; }
        
		[DataMember(Code = (byte)ParameterCode.TotalRound, IsOptional = false)]
		public int TotalHand { get; set; }
        
		[DataMember(Code = (byte)ParameterCode.WinRound, IsOptional = false)]
		public int WHand { get; set; }
        
		/// <summary>
		/// MWCash and MLCash are longs stored under the FirstMaxMoney and BazaarMaxMoney keys;
		/// changing them to int changes the value type stored under those keys.
		/// </summary>
		[DataMember(Code = (byte)ParameterCode.FirstMaxMoney, IsOptional = false)]
		public long MWCash { get; set; }
        
		[DataMember(Code = (byte)ParameterCode.BazaarMaxMoney, IsOptional = false)]
		public long MLCash { get; set; }
        
		[DataMember(Code = (byte)ParameterCode.DrawingRound, IsOptional = false)]
		public int DHand { get; set; }
        
    }
}
