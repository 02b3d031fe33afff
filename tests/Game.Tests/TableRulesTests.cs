using System.Collections.Generic;
using System.Linq;
using GameProtocol.XOD;
using Model.Object;
using Server;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The Xoc Dia round rules the table's client relies on: which doors win for the dice, what each bet pays and
    /// who pays it, and the cash after the result, from the server's pay-out as the client reads its messages.
    /// </summary>
    public class TableRulesTests
    {
        private static XodTable NewTable()
        {
            return new XodTable(new LobbyTable { Id = "9001", GameId = "XOCDIA", Blind = 100, Slots = 9 });
        }

        private static Account Player(string name, long silver)
        {
            return new Account { Username = name, DisplayName = name, Silver = silver };
        }

        /// <summary>A bet as XOD2 places it: the stake leaves the player's cash.</summary>
        private static void Bet(XodTable table, Account player, string door, long stake)
        {
            table.PlaceBets(player)[System.Array.IndexOf(XodTable.Doors, door)] += stake;
            table.AddCash(player, -stake);
        }

        /// <summary>The round's result as the client reads it.</summary>
        private static XOD8_Push Result(XodTable table, int[] dice, out Dictionary<Account, long> nets)
        {
            table.Dice = dice;
            return new XOD8_Push(table.Settle(out nets).ToDictionary());
        }

        [Fact]
        public void EveryWayTheDiceFallWinsEvenOrOddAsTheClientCountsItAndOneSideDoorAtMost()
        {
            for (int mask = 0; mask < 16; mask++)
            {
                int[] dice = Enumerable.Range(0, 4).Select(i => (mask >> i) & 1).ToArray();
                Dictionary<Account, long> nets;
                XOD8_Push result = Result(NewTable(), dice, out nets);
                int reds = dice.Count(d => d == 0);
                string side = reds == 4 ? "S_40" : reds == 0 ? "S_04" : reds == 3 ? "S_31" : reds == 1 ? "S_13" : null;
                string main = result.Dices.Sum() % 2 == 0 ? "S_EVEN" : "S_ODD";
                Assert.Equal(side == null ? new[] { main } : new[] { main, side }, result.WinSlots);
            }
        }

        [Fact]
        public void WinnersGetStakeTimesRateFromTheirDoorsBankerAndLosersPayIt()
        {
            XodTable table = NewTable();
            Account banker = Player("banker", 100000), buyer = Player("buyer", 50000);
            Account first = Player("first", 10000), second = Player("second", 10000), standing = Player("standing", 10000);
            table.Banker = banker;
            table.Seats[1] = first;
            table.Seats[2] = second;
            table.Seats[3] = buyer;
            table.Viewers[standing] = 1;
            Bet(table, first, "S_EVEN", 1000);
            Bet(table, first, "S_40", 500);
            Bet(table, second, "S_ODD", 2000);
            Bet(table, second, "S_31", 300);
            Bet(table, standing, "S_ODD", 700);
            table.Buyers["S_ODD"] = buyer;

            Dictionary<Account, long> nets;
            XOD8_Push result = Result(table, new[] { 0, 0, 0, 1 }, out nets);

            Assert.Equal(new[] { "S_ODD", "S_31" }, result.WinSlots);
            Assert.Equal(-1500, nets[first]);
            Assert.Equal(2000 + 900, nets[second]);
            Assert.Equal(700, nets[standing]);
            Assert.Equal(-2700, nets[buyer]);
            Assert.Equal(1500 - 900, nets[banker]);
            Assert.Equal(0, nets.Values.Sum());
            Assert.Equal(8500, first.Silver);
            Assert.Equal(10000 + 2900, second.Silver);
            Assert.Equal(10700, standing.Silver);
            Assert.Equal(47300, buyer.Silver);
            Assert.Equal(100600, banker.Silver);

            Assert.Equal(new[] { "S_EVEN:banker:1000", "S_40:banker:500" }, Chips(result.MasterWinChips));
            Assert.Equal(new[] { "S_ODD:buyer:2700", "S_31:banker:900" }, Chips(result.MasterPayChips));
            Assert.Equal(new[] { "S_ODD:second:2000", "S_ODD:view_slot_1:700", "S_31:second:900" }, Chips(result.PayChips));
            Assert.Equal(new[] { "first:-1500:8500", "second:2900:12900", "standing:700:10700", "buyer:-2700:47300", "banker:600:100600" },
                result.Summary.Select(p => p.Playername + ":" + p.Wlcash + ":" + p.Cash).OrderBy(s => s.Split(':')[0] == "banker").ThenBy(s => s.Split(':')[0] == "buyer"));
        }

        private static string[] Chips(XOD7_Push.SellSlot[] slots)
        {
            return slots.SelectMany(s => s.Players.Select(p => s.SlotId + ":" + p.Playername + ":" + p.Wlcash)).ToArray();
        }

        [Fact]
        public void TheServersBankerTakesAndPaysUnderItsNameAndHasNoLineInTheSummary()
        {
            XodTable table = NewTable();
            Account player = Player("player", 10000);
            table.Seats[5] = player;
            Bet(table, player, "S_EVEN", 1000);
            Bet(table, player, "S_04", 100);
            Dictionary<Account, long> nets;
            XOD8_Push result = Result(table, new[] { 1, 1, 1, 1 }, out nets);
            Assert.Equal(new[] { "S_EVEN:Master_Xocdia:1000", "S_04:Master_Xocdia:1200" }, Chips(result.MasterPayChips));
            Assert.Empty(result.MasterWinChips);
            Assert.Equal("player:2200:12200", result.Summary.Select(p => p.Playername + ":" + p.Wlcash + ":" + p.Cash).Single());
        }

        [Fact]
        public void APlayersBankerIsHeldToTheMostTheDiceCanCostIt()
        {
            XodTable table = NewTable();
            Account banker = Player("banker", 20000), player = Player("player", 50000);
            table.Banker = banker;
            table.Seats[1] = player;
            Bet(table, player, "S_EVEN", 5000);
            Bet(table, player, "S_ODD", 5000);
            Assert.Equal(0, table.BankerWorstLoss());
            Bet(table, player, "S_40", 1000);
            Assert.Equal(12000, table.BankerWorstLoss());
            Bet(table, player, "S_31", 3000);
            Assert.Equal(9000, table.BankerWorstLoss());
        }

        [Fact]
        public void TheRatesAndTheDoorTotalsTravelAsTheClientReadsThem()
        {
            SBI2_XOD_Response config = new SBI2_XOD_Response(new SBI2_XOD_Response
            {
                Slots = XodTable.Doors,
                SlotsRates = new SBI2_XOD_Response.SlotsRate { S_EVEN = 1, S_ODD = 1, S_40 = 12, S_04 = 12, S_31 = 3, S_13 = 3 }
            }.ToDictionary());
            Assert.Equal(new[] { 1, 1, 12, 12, 3, 3 }, new[] { config.SlotsRates.S_EVEN, config.SlotsRates.S_ODD, config.SlotsRates.S_40, config.SlotsRates.S_04, config.SlotsRates.S_31, config.SlotsRates.S_13 });
            Assert.Equal(XodTable.Rates, new[] { config.SlotsRates.S_EVEN, config.SlotsRates.S_ODD, config.SlotsRates.S_40, config.SlotsRates.S_04, config.SlotsRates.S_31, config.SlotsRates.S_13 });

            XodTable table = NewTable();
            Account player = Player("player", 10000);
            Bet(table, player, "S_ODD", 400);
            Bet(table, player, "S_13", 100);
            XOD3_Response cancel = new XOD3_Response(new XOD3_Response { Slots = table.DoorTotals(), Cash = player.Silver }.ToDictionary());
            Assert.Equal(new Dictionary<string, long> { { "S_EVEN", 0 }, { "S_ODD", 400 }, { "S_40", 0 }, { "S_04", 0 }, { "S_31", 0 }, { "S_13", 100 } },
                BettingSlot.ToMoneyDictionary(cancel.Slots));
            Assert.Equal(config.Slots, cancel.Slots.Select(s => s.SlotId).ToArray());
        }
    }
}
