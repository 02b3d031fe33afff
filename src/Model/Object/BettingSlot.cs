/*
 * The money on the doors of the Xoc Dia table, by slot id, as BettingController keeps it (MoneyOnPots,
 * UserMoneyOnPots). The slot ids are the names of CurrentBet's fields, which the table's config lists
 * in TableConfig.Slots and XocDiaHistoryItemViewScript draws: S_EVEN, S_ODD, S_40, S_04, S_31 and S_13.
 * CurrentBet also has S_22, which is no door of this table (two of each colour counts as even), so it
 * is left out: a slot id the table does not list has no place in the view.
 */
using System.Collections.Generic;
using GameProtocol.XOD;

namespace Model.Object
{
    public static class BettingSlot
    {
        /// <summary>
        /// The six doors of a CurrentBet (SBI5's bets on the table, and the user's own bets); a null
        /// CurrentBet gives six zeros.
        /// </summary>
        public static Dictionary<string, long> ToMoneyDictionary(SBI5_XOD_Response.CurrentBet bet)
        {
            Dictionary<string, long> money = new Dictionary<string, long>();
            money.Add("S_EVEN", bet == null ? 0 : bet.S_EVEN);
            money.Add("S_ODD", bet == null ? 0 : bet.S_ODD);
            money.Add("S_40", bet == null ? 0 : bet.S_40);
            money.Add("S_04", bet == null ? 0 : bet.S_04);
            money.Add("S_31", bet == null ? 0 : bet.S_31);
            money.Add("S_13", bet == null ? 0 : bet.S_13);
            return money;
        }

        /// <summary>
        /// The total on each slot that XOD3 (a bet, or another player's bet) lists; none when it lists
        /// none.
        /// </summary>
        public static Dictionary<string, long> ToMoneyDictionary(XOD3_Response.Slot[] slots)
        {
            Dictionary<string, long> money = new Dictionary<string, long>();
            if (slots == null)
            {
                return money;
            }
            foreach (XOD3_Response.Slot slot in slots)
            {
                money[slot.SlotId] = slot.Total;
            }
            return money;
        }
    }
}
