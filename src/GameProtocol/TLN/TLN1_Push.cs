/*
 * Push model naming the player who acted, the next player, a new-round flag and a jagged set of
 * suggested cards. All members are required, with CodeRun "TLN1".
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.TLN
{
	public class TLN1_Push : MessageBase
	{

		public TLN1_Push()
		{
			this.CodeRun = "TLN1";
		}

		public TLN1_Push(Dictionary<byte, object> dict):base(dict)
		{
			this.CodeRun = "TLN1";
		}


		
		[DataMember(Code = (byte)TLN_ParameterCode.PlayerName, IsOptional = false)]
		public string PlayerName {get;set;}
		
		[DataMember(Code = (byte)TLN_ParameterCode.NextPlayer, IsOptional = false)]
		public string NextPlayer {get;set;}
		
		[DataMember(Code = (byte)TLN_ParameterCode.NewRound, IsOptional = false)]
		public bool NewRound {get;set;}

		[DataMember(Code = (byte)TLN_ParameterCode.SuggestCards, IsOptional = false)]
		public int[][] SuggestCards {get;set;}

	}
}
