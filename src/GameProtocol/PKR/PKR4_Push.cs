/*
 * Carries a push describing a round: the round name, the names holding dealer, blinds, straddle
 * and re-straddle, the next player to act, and a Player entry per seat. Each Player holds hand
 * cards, bet, cash-in, card rank and last action, and converts to and from bytes in one fixed
 * field order. The binary order differs from the property order, because CardRank is written
 * before ActionId, so a new field must go at the same place in both Serialize and Deserialize.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Photon.SocketServer.Rpc;
using System.IO;

namespace GameProtocol.PKR
{
    public class PKR4_Push : Protocol.MessageBase
    {
        public PKR4_Push() {
            CodeRun = "PKR4";
        }

        public PKR4_Push(Dictionary<byte, object> dict) : base(dict) {
            CodeRun = "PKR4";
        }

        /// <summary>
        /// Gets or sets the round name.
        /// </summary>
        /// <value>The round name.</value>
        [DataMember(Code = (byte)PKR_ParameterCode.RoundName, IsOptional = false)]
        public string RoundName { set; get; }

        /// <summary>
        /// Gets or sets the dealer.
        /// </summary>
        /// <value>The dealer.</value>
        [DataMember(Code = (byte)PKR_ParameterCode.Dealer, IsOptional = false)]
        public string Dealer { set; get; }

        /// <summary>
        /// Gets or sets the small blind.
        /// </summary>
        /// <value>The small blind.</value>
        [DataMember(Code = (byte)PKR_ParameterCode.SmallBlind, IsOptional = false)]
        public string SmallBlind { set; get; }

        /// <summary>
        /// Gets or sets the big blind.
        /// </summary>
        /// <value>The big blind.</value>
        [DataMember(Code = (byte)PKR_ParameterCode.BigBlind, IsOptional = false)]
        public string BigBlind { set; get; }

        /// <summary>
        /// Gets or sets the straddle.
        /// </summary>
        /// <value>The straddle.</value>
        [DataMember(Code = (byte)PKR_ParameterCode.Straddle, IsOptional = false)]
        public string Straddle { set; get; }

        /// <summary>
        /// Gets or sets the re straddle.
        /// </summary>
        /// <value>The re straddle.</value>
        [DataMember(Code = (byte)PKR_ParameterCode.ReStraddle, IsOptional = false)]
        public string ReStraddle { set; get; }

        /// <summary>
        /// Gets or sets the players.
        /// </summary>
        /// <value>The players.</value>
        [DataMember(Code = (byte)PKR_ParameterCode.Players, IsOptional = false)]
        public Player[] Players { set; get; }

        /// <summary>
        /// Gets or sets the name of the next player.
        /// </summary>
        /// <value>The name of the next player.</value>
        [DataMember(Code = (byte)PKR_ParameterCode.NextPlayer, IsOptional = false)]
        public string NextPlayer { set; get; }

        /// <summary>
        /// Class player.
        /// </summary>
        public class Player
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PKR4_Push.Player"/> class.
            /// </summary>
            public Player() { }

            /// <summary>
            /// Gets or sets the name of the user.
            /// </summary>
            /// <value>The name of the user.</value>
            public string Username { set; get; }
            /// <summary>
            /// Gets or sets the hand cards.
            /// </summary>
            /// <value>The hand cards.</value>
            public int[] HandCards { set; get; }

            /// <summary>
            /// Gets or sets the cash bet.
            /// </summary>
            /// <value>The cash bet.</value>
            public long CashBet { set; get; }

            /// <summary>
            /// Gets or sets the cash in.
            /// </summary>
            /// <value>The cash in.</value>
            public long CashIn { set; get; }

            /// <summary>
            /// Gets or sets the action identifier.
            /// </summary>
            /// <value>The action identifier.</value>
            public int ActionId { set; get; }

            /// <summary>
            /// Gets or sets the name of the action.
            /// </summary>
            /// <value>The name of the action.</value>
            public string ActionName { set; get; }

            /// <summary>
            /// CardRank is a string serialised between CashIn and ActionId, so it must be non-null
            /// before Serialize.
            /// </summary>
            public string CardRank { set; get; }
            /// <summary>
            /// Gets the byte register.
            /// </summary>
            /// <returns>The byte register.</returns>
            public static byte GetByteRegister()
            {
                // Returns 10, which differs from the bytes of the other player classes in these
                // messages.
                return 10;
            }

            /// <summary>
            /// Serialize the specified obj.
            /// </summary>
            /// <param name="obj">Object.</param>
            public static byte[] Serialize(object obj)
            {
                // The cast throws if obj is not this Player type, and a null obj fails at the
                // first field access.
                Player info = (Player)obj;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (BinaryWriter bw = new BinaryWriter(ms))
                    {
                        // Username, CardRank and ActionName must be non-null, because
                        // BinaryWriter.Write(string) throws on null. HandCards must also be
                        // non-null, since its Length is read next.
                        bw.Write(info.Username); //write the string.
                        // Example: two hand cards write 4 bytes for the count 2 and then 4 bytes
                        // per card, 12 bytes between the name and CashBet.
                        bw.Write(info.HandCards.Length); // Write the number of hand cards
                        foreach (int card in info.HandCards) // Write each hand card
                        {
                            bw.Write(card); //write the int.
                        }
                        // CashBet and CashIn take eight bytes each, and Deserialize reads them
                        // with ReadInt64 in the same order.
                        bw.Write(info.CashBet);
                        bw.Write(info.CashIn);
                        // CardRank goes out before ActionId and ActionName, and Deserialize reads
                        // it at the same position.
                        bw.Write(info.CardRank);
                        bw.Write(info.ActionId);
                        bw.Write(info.ActionName);
                    }
                    // ToArray runs after the writer's using block, and a closed MemoryStream still
                    // returns its contents.
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Deserializes the byte data to Player.
            /// </summary>
            /// <returns>The deserialize.</returns>
            /// <param name="bytes">Bytes.</param>
            public static object Deserialize(byte[] bytes)
            {
                Player player = new Player();
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    using (BinaryReader br = new BinaryReader(ms))
                    {
                        player.Username = br.ReadString(); //Read string
                        // A count of 0 yields an empty array, matching what Serialize writes for
                        // an empty hand. A negative count makes new int[len] throw
                        // OverflowException, and a count larger than the remaining bytes throws
                        // EndOfStreamException.
                        int len = br.ReadInt32(); // Read the length of the list
                        player.HandCards = new int[len]; // Read each hand card
                        for (int i = 0; i < len; i++)
                        {
                            player.HandCards[i] = br.ReadInt32();
                        }
                        // Reading resumes only after exactly len ints, so the count must match
                        // what Serialize wrote or every later field is misread.
                        player.CashBet = br.ReadInt64();
                        player.CashIn = br.ReadInt64();
                        // CardRank is read before ActionId to mirror Serialize's order.
                        player.CardRank = br.ReadString();
                        player.ActionId = br.ReadInt32();
                        player.ActionName = br.ReadString();
                    }
                }
                return player;
            }

            /// <summary>
            /// Parse as json string.
            /// </summary>
            /// <returns>The json.</returns>
            public override string ToString()
            {
                // Builds display text only and is not used by Serialize or Deserialize.
                StringBuilder buffer = new StringBuilder("{");
                buffer.Append("\"uname\": \"").Append(this.Username + "\", ");
                buffer.Append("\"handcard\": [");
                // Each card is appended with a trailing ", ", so the separator after the last card
                // has to be trimmed afterwards.
                foreach (int id in this.HandCards)
                {
                    buffer.Append(id + ", ");
                }
                // The last two characters are removed only when at least one card was written.
                // Example: cards {5, 9} give [5, 9], while an empty hand gives [] without cutting
                // into the label.
                if (this.HandCards.Length > 0)
                {
                    buffer.Remove(buffer.Length - 2, 2);
                }
                buffer.Append("], ");
                buffer.Append("\"CashBet\": ").Append(this.CashBet + ", ");
                buffer.Append("\"CashIn\": ").Append(this.CashIn + ", ");
                buffer.Append("\"CardRank\": \"").Append(this.CardRank + "\", ");
                buffer.Append("\"ActionId\": ").Append(this.ActionId + ", ");
                buffer.Append("\"ActionName\": \"").Append(this.ActionName + "\"}");
                return buffer.ToString();
            }
        }
    }
}
