/*
 * Turns seats between the server's numbering and the table as drawn. The players' seats are 1 to
 * maxPlayers on both sides (0 is the banker, who does not turn); the table is drawn turned so that the
 * user sits at position 6, and the seat views turn it the same way (XocDiaPlayerManagerViewScript).
 * Any player whose server and table positions are both known fixes the turn, which is why
 * BettingController may pass another seated player as "me". The results run from 0 to maxPlayers - 1,
 * and callers read 0 as seat maxPlayers. A viewer (no player, or one without a seat, position -1)
 * sees the server positions unturned.
 */
namespace Model.Object
{
    public static class PlayerClient
    {
        /// <summary>
        /// Where the seat posOnServer is drawn: (posOnServer - me.PosOnServer + me.PosOnTable) modulo
        /// maxPlayers. With me at server seat 3 drawn at 6 and 11 seats, server seat 8 is drawn at 0
        /// (read as 11) and server seat 9 at 1.
        /// </summary>
        public static int ToTablePosition(PlayerBetting me, int posOnServer, int maxPlayers)
        {
            if (IsViewer(me))
            {
                return posOnServer;
            }
            return Modulo(posOnServer - me.PosOnServer + me.PosOnTable, maxPlayers);
        }

        /// <summary>
        /// The server seat drawn at posOnTable: the inverse of ToTablePosition.
        /// </summary>
        public static int ToServerPosition(PlayerBetting me, int posOnTable, int maxPlayers)
        {
            if (IsViewer(me))
            {
                return posOnTable;
            }
            return Modulo(posOnTable - me.PosOnTable + me.PosOnServer, maxPlayers);
        }

        private static bool IsViewer(PlayerBetting me)
        {
            return me == null || me.PosOnServer < 0 || me.PosOnTable < 0;
        }

        private static int Modulo(int value, int max)
        {
            return ((value % max) + max) % max;
        }
    }
}
