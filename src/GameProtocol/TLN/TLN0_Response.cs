/*
 * Response form of "TLN0" carrying the turn's cards, end flag, next player, type, earnings, payer,
 * order, ThuaCong and new-round flag, all required.
 */
using System;
using System.Collections.Generic;
using GameProtocol;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.TLN
{
	public class TLN0_Response : ResponseBase
	{
		public TLN0_Response()
		{
			this.CodeRun = "TLN0";
		}

		public TLN0_Response(Dictionary<byte, object> data):base(data)
		{
			this.CodeRun = "TLN0";
		}

		
		/// <summary>
		/// Shares codes 10 to 18 with the TLN0_Push members of the same names. This form lacks
		/// PlayerName (21) and SuggestCards (22).
		/// </summary>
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


	}
}
