/*
 * Push model for a played turn. It carries the acting player's name, the cards, an end flag, the
 * next player, type, earnings and payer, order, ThuaCong names, a new-round flag and suggested
 * card sets. All members are required, and CodeRun is "TLN0".
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.TLN
{

	public class TLN0_Push : MessageBase
	{

		public TLN0_Push()
		{
			this.CodeRun = "TLN0";
		}

		public TLN0_Push(Dictionary<byte, object> dict):base(dict)
		{
			this.CodeRun = "TLN0";
		}


		
		[DataMember(Code = (byte)TLN_ParameterCode.PlayerName, IsOptional = false)]
		public string PlayerName {get;set;}
		
		[DataMember(Code = (byte)TLN_ParameterCode.Cards, IsOptional = false)]
		public int[] Cards {get;set;}
		
		[DataMember(Code = (byte)TLN_ParameterCode.End, IsOptional = false)]
		public bool End {get;set;}
		
		[DataMember(Code = 12, IsOptional = false)]
		public string NextPlayerName {get;set;}
		
		[DataMember(Code = (byte)TLN_ParameterCode.Type, IsOptional = false)]
		public int Type {get;set;}
		
		[DataMember(Code = (byte)TLN_ParameterCode.Earn, IsOptional = false)]
		public long Earn {get;set;}
		
		[DataMember(Code = (byte)TLN_ParameterCode.PlayerPay, IsOptional = false)]
		public string PlayerPay {get;set;}
		
		[DataMember(Code = (byte)TLN_ParameterCode.Order, IsOptional = false)]
		public int Order {get;set;}
		
		[DataMember(Code = (byte)TLN_ParameterCode.ThuaCong, IsOptional = false)]
		public string[] ThuaCong {get;set;}
		
		[DataMember(Code = (byte)TLN_ParameterCode.NewRound, IsOptional = false)]
		public bool NewRound {get;set;}

		/// <summary>
		/// A jagged array, so each suggested card set can differ in length.
		/// </summary>
		[DataMember(Code = (byte)TLN_ParameterCode.SuggestCards, IsOptional = false)]
		public int[][] SuggestCards {get;set;}

	}
}
