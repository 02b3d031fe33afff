/*
 * Parameter codes for table game messages, backed by int rather than byte like the UDT codes.
 */
namespace GameProtocol.XOD
{
	public enum ParameterCode
	{
		/// <summary>
		/// Numbering starts at 10 and follows declaration order, so ResultPlayers is 11, and
		/// inserting a member shifts every later code.
		/// </summary>
		PlayerName = 10,
		ResultPlayers,
		Players,
		CashBet,
		Cash,
		RoundName,
		IsEndRound,
		CashType,
		Blind,
		MinCashin,
		MaxCashin,
		Tip,
		Times,
		SlotCount,
		TableState,
		User,
		TimeRemain,
		Jackpot,
		TotalPot,
		PotRotate,
		Master,
		IdMatch,
		CashWinLose,
		Message,
		TablePot,
		GameId,
		TableId,
		Position,
		JType,
		SlotsRate,
		Slots,
		SlotId,
		SellSlots,
		Dices,
		WinSlots,
		MasterWinChips,
		MasterPayChips,
		PayChips,
		Summary,
		Password,
		BetValues,
		Histories,
		TotalUserBet,
		Total,
		Bet,
		Duration,
		Banker,
		ViewSlotId,
		Reason,
		ViewSlot1,
		ViewSlot2,
		MaxBetOnSlot,
		UserBet,
		UserName
	}
}
