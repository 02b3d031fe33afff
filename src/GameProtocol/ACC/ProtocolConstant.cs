/*
 * Numeric parameter codes for each server service, one enum per namespace, plus the shared codes
 * and return codes in GameProtocol.Protocol. Every service enum sets explicit values starting at
 * 10. Many member names recur across enums with different numbers, so a value only has meaning
 * together with the enum it came from. The PAY enums also list charging methods and categories
 * whose numbers line up where names match.
 */
using System;

namespace GameProtocol.ACC
{
	/// <summary>
	/// Account codes run 10 to 24 without gaps, so a new member would take 25.
	/// </summary>
	public enum ACC_ParameterCode : byte 
	{
		Cash = 10,
		UserName = 11,
		Avatar = 12,
		Email = 13,
        Phone = 14,
        OldPass = 15,
        NewPass = 16,
		FullName = 17,
		GoldCash = 18,
		SilverCash = 19,
		PlayerTo = 20,
		GoldCashSend = 21,
		SilverCashSend = 22,
		Level = 23,
		Message = 24
	}
}

namespace GameProtocol.CMN
{
	/// <summary>
	/// Common codes 10 to 33; Username is 23 here but 10 in LGI, so keys from different enums must
	/// not be mixed.
	/// </summary>
	public enum CMN_ParameterCode : byte
	{
		AvatarUrl = 10,
		CCU = 11,
		PlayerFB = 12,
		CaptchaUrl = 13,
		Event_CMN = 14,
		Earn = 15,
		Date = 16,
		TimeDismiss = 17,
        Games = 18,
        Langs = 19,
        CashInviteFriend = 20,
        Conversion = 21,
        GoldInviteFriend = 22,
		Username = 23,

		FBUserId = 24,
		FBFeedLink = 25,
		FBFeedName = 26,
		FBFeedCaption = 27,
		FBFeedDescription = 28,
		FBFeedPicture = 29,
		FBFeedMediaSource = 30,
        CoinInviteFriendInGame = 31,
		HostAvatar = 32,
		LocalCardPrefix = 33,
	}
}

namespace GameProtocol.COU
{
	/// <summary>
	/// Only codes 10 to 12; these numbers also open every other service enum, so a raw 11 means
	/// Paycoin only when read as COU_ParameterCode.
	/// </summary>
	public enum COU_ParameterCode : byte
	{
		RequestId = 10,
		Paycoin = 11,
		UserCash = 12
		
	}
}


namespace GameProtocol.DUM
{
	/// <summary>
	/// Codes 10 to 58 with no gaps; names such as Tableid, Reasion and IsEmpyHandCards are spelled
	/// as they stand, and code that refers to them or parses them from strings must use that
	/// spelling.
	/// </summary>
	public enum DUM_ParameterCode : byte
	{
		GameId = 10,
		Tableid = 11,
		Ready = 12,
		Pos = 13,
		Jtype = 14,
		Lock = 15,
		Blind = 16,
		Cashin = 17,
		Times = 18,
		Slotcount = 19,
		State = 20,
		User = 21,
		Dealer = 22,
		Remain = 23,
		Jackpot = 24,
		Totalpot = 25,
		Potrotate = 26,
		NextPlayer = 27,
		PlayerAction = 28,
		StockPileCount = 29,
		HandCards = 30,
		FirstCard = 31,
		DiscardPile = 32,
		Discard = 33,
		DrawCard = 34,
		Meld = 35,
		MultiMelds = 36,
		MultiRummyMelds = 37,
		RummCard = 38,
		UserName = 39,
		Pstate = 40,
		Cash = 41,
		UserState = 42,
		Master = 43,
		Reasion = 44,
		Msg = 45,
		Time = 46,
		Players = 47,
		Point = 48,
		WinLosePoint = 49,
		FireUser = 50,
		FireUsers = 51,
		IsEmpyHandCards = 52,
		CashType = 53,
		IsBonusDouble = 54,
		RummyCardsOwners = 55,
		PlayingPlayer = 56,
		PlayerDetail = 57,
		SitdownPlayer = 58
	}
}

namespace GameProtocol.EVN
{
	/// <summary>
	/// Event codes 10 to 29; Earn, Date and TimeDismiss are 16, 17 and 18 here, but the same names
	/// in CMN are 15, 16 and 17.
	/// </summary>
	public enum EVN_ParameterCode : byte
	{
		Events = 10,
		Username = 11,
		CashBuySpin = 12,
		NumSpin = 13,
		TimeFreeSpinLeft = 14,
		Event7Day = 15,
		Earn = 16,
		Date = 17,
		TimeDismiss = 18,
		GoldCash = 19,
		SilverCash = 20,
		Result = 21,
		ResultType = 22,
		Missions = 23,
		FreeCoinMission = 24,
		MissionType = 25,
		SpinData = 26,
		Type = 27,
		CashSilver = 28,
        MissionId = 29
	}
}


namespace GameProtocol.FRI
{
	/// <summary>
	/// Friend codes 10 to 28; CashGold and CashSilver are 17 and 18 here but 51 and 52 in GME.
	/// </summary>
	public enum FRI_ParameterCode : byte
	{
		FilterString = 10,
		PlayerState = 11,
		TotalFriends = 12,
		Friends = 13,
		Uname = 14,
		Accept = 15,
		NumInvitedFriends = 16,
		CashGold = 17,
		CashSilver = 18,
        Update = 19,

		TotalFriendsFacebook = 20,
		BonusInviteFriendFB = 21,
        InviteType = 22,

		Numspin = 23,
		Fullname = 24,
		Total = 25,
		ListFBUsers = 26,
		ConditionBonusFriendFB = 27,
        FBFullname = 28,
	}
}

namespace GameProtocol.GME
{
	/// <summary>
	/// In-game codes 10 to 54; GameId is 13 and TableId 14 here, while LGI uses 17 and 18 and DUM
	/// 10 and 11 for the same names.
	/// </summary>
	public enum GME_ParameterCode : byte
	{
		ChatMsg = 10,
		Username = 11,
		Position = 12,
		GameId = 13,
		TableId = 14,
		Msg = 15,
		Filter = 16,
		Type = 17,
		Start = 18,
		Numget = 19,
		Total = 20,
		Players = 21,
		Min = 22,
		Max = 23,
		Price = 24,
		Cash = 25,
		ItemId = 26,
		To = 27,
		From = 28,
		Language = 29,
		ImgUrls = 30,
		Blind = 31,
		Number_Player = 32,
		Exp = 33,
		Level = 34,
		Bonus = 35,
		Duration = 36,
		TotalEvent = 37,
		EventId = 38,
		Events = 39,
		Jackpot = 40,
		TotalPot = 41,
		JackpotWin = 42,
		PotRotate = 43,
		MagicTool = 44,
		ToolId = 45,
		Action = 46,
		Status = 47,
		TableType = 48,
		Option = 49,
		CashType = 50,
		CashGold = 51,
		CashSilver = 52,
		TableName = 53,
		TablePassword = 54
	}
}

namespace GameProtocol.LGI
{
	/// <summary>
	/// Login codes 10 to 29; Password is 11 here, while the Password members of MAU, PKR and SBI
	/// are 68, 62 and 65.
	/// </summary>
	public enum LGI_ParameterCode : byte
	{
		Username = 10,
		Password = 11,
		Session = 12,
		Cash = 13,
		MarkId = 14,
		Platform = 15,
		Avatar = 16,
		GameId = 17,
		TableId = 18,
		Channel = 19,
		Captcha = 20,
		Network = 21,
		Profile = 22,
		CaptchaUrl = 23,
		Message = 24,

		CashGold = 25,
		CashSilver = 26,

		Token = 27,
		Suggestion = 28,
		DisplayName = 29
	}
}


namespace GameProtocol.MAU
{
	/// <summary>
	/// Backed by int rather than byte, like PKR and TLN; all values from 10 to 68 still fit in a
	/// byte, so a cast to byte leaves them unchanged.
	/// </summary>
	public enum MAU_ParameterCode : int
	{ 
		HandCard = 10,
		Mau_or_lung = 11,
		Unit1 = 12,
		Unit2 = 13,
		Unit3 = 14,
		Tinh_at = 15,
		Sap_ham = 16,
		Summary = 17, 
		Type = 18, 
		RankId = 19,
		Rank = 20, 
		OldMaster = 21,
		NewMaster = 22,
		Lock = 23,
		SapLang = 24,
		TableId = 25,
		Reason = 26,
		Msg = 27,
		Blind = 28,
		TableState = 29,
		Dealer = 30,
		TimeRemain = 31,
		History = 32,
		JackPot = 33,
		TotalPot = 34,
		PotRotate = 35,
		CashIn = 36,
		SlotCount = 37,
		Times = 38,
		CashGet = 39,
		TimeWaitInSecond = 40,
		UserName = 41,
		DispName = 42,
		Position = 43,
		PlayerState = 44,
		Cash = 45,
		Players = 46,
		User = 47,
		UserState = 48,
		CashType = 49,
		PlayerGetCash = 50,
		GameId = 51,
		JType = 52,
		Sortable = 53,
		ShowRank = 54,
		Results = 55,
		Fillter = 56,
		Start = 57,
		Numget = 58,
		Total = 59,
		Invited_friends = 60,
		Total_friends = 61,
		Fusers = 62,
		Num_invited_friends = 63,
		Bonus = 64,
		Total_after_bonus = 65,
		Update = 66,
		Data = 67,
		Password = 68
	}
}

namespace GameProtocol.MSG
{
	/// <summary>
	/// Message codes 10 to 15; Message is 12 here, 24 in ACC and LGI, and 53 in PKR.
	/// </summary>
	public enum MSG_ParameterCode : byte
	{
		SendMsg = 10,
		PlayerChat = 11,
		Message = 12,
		Timeout = 13,
		Type = 14,
		Params = 15
	}
}

namespace GameProtocol.PAY
{
	/// <summary>
	/// Backed by int; FREE is -1 and 0 is unused, so default(PAY_Charging) is an unnamed 0 rather
	/// than any method.
	/// </summary>
	public enum PAY_Charging
    {
        FREE = -1,
		CARD = 1,
		Google = 2,
		Appstore = 3,
		Web = 4
		
	}

	/// <summary>
	/// Numbers match PAY_Charging where the names match: Google 2 and Appstore 3 in both, and
	/// WEBCASH 4 equals Web 4. Local 0 has no charging counterpart, and CARD 1 has no category.
	/// </summary>
	public enum PAY_Catetype    
    {
        Local = 0,
        Google = 2,
		Appstore = 3,
        WEBCASH = 4
    
    }
    
    
    /// <summary>
    /// Payment codes 10 to 36; CashGold and CashSilver are 32 and 33 here but 25 and 26 in LGI.
    /// </summary>
    public enum PAY_ParameterCode : byte
	{
		Methods = 10,
		Cates = 11,
		Id = 12,
		Type = 13,
		Msg = 14,
		Serial = 15,
		Packages = 16,
		StartNonce = 17,
		Cash = 18,
		CardNumber = 19,
		SignedData = 20,
		Signature = 21,
		ReceiptData = 22,
		TransactionId = 23,
		PurchaseDate = 24,
		ProductId = 25,
		Quantity = 26,
		Uname = 27,
		Records = 28,
        WebCashs = 29,
        Conversion = 30,
		CashType = 31,
		CashGold = 32,
        CashSilver = 33,
        PayType = 34,
        PayName = 35,
        CashInType = 36
	}
}

namespace GameProtocol.PKR
{
	/// <summary>
	/// Int-backed codes 10 to 62 with no gaps.
	/// </summary>
	public enum PKR_ParameterCode : int
	{
		Cards = 10,
		NextPlayer = 11,
		WinPlayers = 12,
		PlayerName = 13,
		ResultPlayers = 14,
		Cashin = 15,
		Players = 16,
		Dealer = 17,
		DCard = 18,
		CashBet = 19,
		CashStraddle = 20,
		IsUserAction = 21,
		Cash = 22,
		RoundName = 23,
		ActionId = 24,
		ActionName = 25,
		IsEndRound = 26,
		CenterCash = 27,
		Layers = 28,
		History = 29,
		CommCards = 30,
		CardsRank = 31,
		CashType = 32,
		SmallBlind = 33,
		BigBlind = 34,
		MinCashin = 35,
		MaxCashin = 36,
		Tip = 37,
		Times = 38,
		SlotCount = 39,
		TableState = 40,
		User = 41,
		TimeRemain = 42,
		Jackpot = 43,
		TotalPot = 44,
		PotRotate = 45,
		CenterCards = 46,
		Master = 47,
		IdMatch = 48,
		WinPlayer = 49,
		CashWinLose = 50,
		HandCards = 51,
		HighestCards = 52,
		Message = 53,
		TablePot = 54,
		GameId = 55,
		TableId = 56,
		Position = 57,
		JType = 58,
		Raisable = 59,
		Straddle = 60,
		ReStraddle = 61,
		Password = 62
	}
}

namespace GameProtocol.PRX
{
	/// <summary>
	/// Codes 10 to 54; DisplayName is 50 here, 29 in LGI and 61 in SBI.
	/// </summary>
	public enum ParameterCode : byte
	{
		Path = 10,
		Query = 11,
		Protocol = 12,
		Username = 13,
		Function = 14,
		CId = 15,
		Number = 16,
		Start = 17,
		Level = 18,
		ExpNow = 19,
		ExpMax = 20,
		TotalRound = 21,
		WinRound = 22,
		DrawingRound = 23,
		LHand = 24,
		FirstMaxMoney = 25,
		BazaarMaxMoney = 26,
		EventId = 27,
		EventName = 28,
		Icon = 29,
		EventUrl = 30,
		Detail = 31,
		Total = 32,
		AnnoucementArray = 33,
		Categories = 34,
		TopCates = 35,
		TopPlayer = 36,
		Events = 37,
		ExchangeCates = 38,
		ExItems = 39,
		History = 40,
		GCMRegisterId = 41,
		OS = 42,
		APIVersion = 43,
		Title = 44,
		Content = 45,
		NumGet = 46,
		TextTopDaiGia = 47,
		Tops = 48,
		HotNewsCount = 49,
		DisplayName = 50,
		Message = 51,
		Talkings = 52,
		ImageUrl = 53,
		Url = 54
	}
}

namespace GameProtocol.Protocol
{
	/// <summary>
	/// Shared codes 0 to 6 sit below the 10 where every service enum starts, so a shared key such
	/// as ErrorCode 3 never takes the same number as a service key.
	/// </summary>
	public enum ParameterCode : byte
	{
		Flag = 0,
		CodeRun = 1,
		SenderId = 2,
		ErrorCode = 3,
		ErrorMsg = 4,
		LocalTime = 5,
		JsonContent = 6
	}

	/// <summary>
	/// Backed by short and not sequential: OK 0, ERROR -1, CANCEL_CASHIN 2, OUT_OF_MONEY 5,
	/// TABLE_ERROR 13. Any other number, e.g. 1 or 3, casts to an unnamed value, so a switch over
	/// it needs a default branch.
	/// </summary>
	public enum ReturnCode : short
	{
		OK = 0,
		ERROR = -1,
		TABLE_ERROR = 13,
		CANCEL_CASHIN = 2,
		OUT_OF_MONEY = 5

	}
}

namespace GameProtocol.SBI
{
	
	/// <summary>
	/// Reuses many MAU_ParameterCode names but renumbers them from 10 to 40: TableId is 11 here and
	/// 25 in MAU, and HandCard is 35 here and 10 in MAU, so the two enums cannot be converted by
	/// casting.
	/// </summary>
	public enum MAU_SBI_ParameterCode : byte
	{
		GameId = 10,
		TableId = 11,
		Reason = 12,
		Msg = 13,
		Blind = 14,
		TableState = 15,
		Dealer = 16,
		TimeRemain = 17,
		History = 18,
		JackPot = 19,
		TotalPot = 20,
		PotRotate = 21,
		CashIn = 22,
		SlotCount = 23,
		Times = 24,
		CashGet = 25,
		TimeWaitInSecond = 26,
		UserName = 27,
		DispName = 28,
		Position = 29,
		PlayerState = 30,
		Cash = 31,
		Players = 32,
		User = 33,
		UserState = 34,
		HandCard = 35,
		RankId = 36,
		Rank = 37,
		CashType = 38,
		PlayerGetCash = 39,
		Lock = 40
		
	}


	/// <summary>
	/// Codes 10 to 67 with no gaps, the highest among the byte-backed enums; an explicit value
	/// above 255 would not compile.
	/// </summary>
	public enum ParameterCode : byte
	{
		GameId = 10,
		TableId = 11,
		Tables = 12,
		JoinType = 13,
		State = 14,
		Blind = 15,
		Level = 16,
		User = 17,
		Current_Player = 18,
		Action = 19,
		TimeRemain = 20,
		Drop = 21,
		Blind_Level = 22,
		PlayerState = 23,
		Cash = 24,
		Position = 25,
		Username = 26,
		IsMaster = 27,
		Reason = 28,
		Msg = 29,
		Players = 30,
		Times = 31,
		Ready = 32,
		LockTable = 33,
		Cards = 34,
		Master = 35,
		NextPlayer = 36,
		WaitTime = 37,
		NewRound = 38,
		ReqStart = 39,
		ReqCount = 40,
		Jackpot = 41,
		TotalPot = 42,
		SlotCount = 43,
		PotRotate = 44,
		ShowPlayCard = 45,
		LevelType = 46,
		SBlind = 47,
		MinCashin = 48,
		MaxCashin = 49,
		CurrentBet = 50,
		CenterCards = 51,
		Dealer = 52,
		History = 53,
		EndRound = 54,
		TablePot = 55,
		CashGold = 56,
		CashSilver = 57,
		LobbyType = 58,
		Cashin = 59,
		CashType = 60,
		DisplayName = 61,
		MatchId = 62,
		Url = 63,
		Tip = 64,
		Password = 65,
		ViewSlotId = 66,
		Bet = 67
	}
}


namespace GameProtocol.TLN
{
	/// <summary>
	/// Int-backed codes 10 to 23; NewRound is 18 here, while SBI's NewRound is 38.
	/// </summary>
	public enum TLN_ParameterCode : int
	{
		Cards = 10,
		End = 11, 
		NextPlayer = 12, 
		Type = 13, 
		Earn = 14, 
		PlayerPay = 15, 
		Order = 16, 
		ThuaCong = 17, 
		NewRound = 18, 
		WinPlayers = 19,
		UpdatePlayers = 20, 
		PlayerName = 21, 
		SuggestCards = 22, 
		ResultPlayers = 23
	}
}
