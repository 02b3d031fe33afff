/*
 * Carries the server's round-result reply, whose ResultPlayers array holds one PlayerResult per
 * player. Serialize turns each PlayerResult into bytes, Deserialize rebuilds it, and
 * GetByteRegister supplies the byte that identifies the type. The byte stream has no field names
 * or tags, so both methods must handle the fields in the same order. Strings go out
 * length-prefixed, longs take eight bytes, and each card array is a four-byte count followed by
 * four bytes per card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.SocketServer.Rpc;
using System.IO;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
    public class PKR10_Response : ResponseBase
    {
        public PKR10_Response()
        {
            CodeRun = "PKR10";
        }
        /// <summary>
        /// CodeRun is assigned after the base constructor has run, so the value written here is the
        /// one the object ends up with, matching the parameterless constructor.
        /// </summary>
        public PKR10_Response(Dictionary<byte, object> data) : base(data) {
            CodeRun = "PKR10";
        }

        /// <summary>
        /// Code 14 is the byte key for this array in the parameter dictionary, and IsOptional =
        /// false marks it as required.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.ResultPlayers, IsOptional = false)]
        public PlayerResult[] ResultPlayers { set; get; }

        /// <summary>
        /// Class of player pkr round result.
        /// </summary>
        public class PlayerResult
        {
            /// <summary>
            /// Initializes a new instance of the
            /// <see cref="PKR10_Response.PlayerResult"/> class.
            /// </summary>
            public PlayerResult() { }

            /// <summary>
            /// Gets or sets the identifier of the match.
            /// </summary>
            /// <value>The identifier of the match.</value>
            public string IdMatch { set; get; }

            /// <summary>
            /// Gets or sets the URL of the playback.
            /// </summary>
            /// <value>The URL of the playback.</value>
            public string UrlPlayback { set; get; }

            /// <summary>
            /// Gets or sets the time.
            /// </summary>
            /// <value>The time.</value>
            public string Time { set; get; }

            /// <summary>
            /// Gets or sets the win player.
            /// </summary>
            /// <value>The win player.</value>
            public string WinPlayer { set; get; }

            /// <summary>
            /// Gets or sets the cash bet.
            /// </summary>
            /// <value>The cash bet.</value>
            public long CashBet { set; get; }

            /// <summary>
            /// Gets or sets the cash win or lose.
            /// </summary>
            /// <value>The cash win or lose.</value>
            public long CashWinOrLose { set; get; }

            /// <summary>
            /// Gets or sets the hand cards.
            /// </summary>
            /// <value>The hand cards.</value>
            public int[] HandCards { set; get; }

            /// <summary>
            /// Gets or sets the highest cards.
            /// </summary>
            /// <value>The highest cards.</value>
            public int[] HighestCards { set; get; }

            /// <summary>
            /// Gets the byte register.
            /// </summary>
            /// <returns>The byte register.</returns>
            public static byte GetByteRegister()
            {
                // Returns 14. The player classes in these messages each return a different value
                // (10, 11, 12 and 14), so each type has its own byte.
                return 14;
            }

            /// <summary>
            /// Serialize the specified obj.
            /// </summary>
            /// <param name="obj">Object.</param>
            public static byte[] Serialize(object obj)
            {
                // The cast throws InvalidCastException if obj is not a PlayerResult. A null obj
                // casts to null and then fails at the first field access.
                PlayerResult info = (PlayerResult)obj;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (BinaryWriter bw = new BinaryWriter(ms))
                    {
                        // BinaryWriter.Write(string) throws ArgumentNullException on null, so
                        // IdMatch, UrlPlayback, Time and WinPlayer must all be set before
                        // serialising. Each string is written as a 7-bit-encoded length followed
                        // by its UTF-8 bytes.
                        bw.Write(info.IdMatch);
                        bw.Write(info.UrlPlayback);
                        bw.Write(info.Time);
                        bw.Write(info.WinPlayer);
                        // Both amounts go out as eight-byte longs, so CashWinOrLose can also carry
                        // a negative value.
                        bw.Write(info.CashBet);
                        bw.Write(info.CashWinOrLose);
                        // The count comes before the elements so Deserialize knows how many ints
                        // to read, and a null array throws here. Example: HandCards {3, 17}
                        // becomes 4 bytes for the count 2 plus 8 bytes for the two cards, 12 bytes
                        // in all.
                        bw.Write(info.HandCards.Length);
                        for (int i = 0; i < info.HandCards.Length; i++)
                        {
                            bw.Write(info.HandCards[i]);
                        }
                        bw.Write(info.HighestCards.Length);
                        for (int i = 0; i < info.HighestCards.Length; i++)
                        {
                            bw.Write(info.HighestCards[i]);
                        }
                    }
                    // ToArray runs after the writer's using block has disposed and flushed it.
                    // MemoryStream.ToArray still returns the contents of a closed stream.
                    return ms.ToArray();
                }
            }

            /// <summary>
            /// Deserializes the byte data to PlayerResult .
            /// </summary>
            /// <returns>The deserialize.</returns>
            /// <param name="bytes">Bytes.</param>
            public static object Deserialize(byte[] bytes)
            {
                PlayerResult player = new PlayerResult();
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    using (BinaryReader br = new BinaryReader(ms))
                    {
                        // Fields are read in exactly the order Serialize wrote them. Bytes that
                        // end early make the reader throw EndOfStreamException.
                        player.IdMatch = br.ReadString();
                        player.UrlPlayback = br.ReadString();
                        player.Time = br.ReadString();
                        player.WinPlayer = br.ReadString();
                        player.CashBet = br.ReadInt64();
                        player.CashWinOrLose = br.ReadInt64();
                        // The stored count sizes the array. A count of 0 gives an empty array
                        // rather than null, so an empty hand survives a round trip as empty.
                        int length = br.ReadInt32();
                        player.HandCards = new int[length];
                        for (int i = 0; i < length; i++)
                        {
                            player.HandCards[i] = br.ReadInt32();
                        }
                        // The second count is read only after every HandCards element, because
                        // Serialize writes the whole first array before the second count.
                        int length2 = br.ReadInt32();
                        player.HighestCards = new int[length2];
                        for (int i = 0; i < length2; i++)
                        {
                            player.HighestCards[i] = br.ReadInt32();
                        }
                    }
                }
                // The result is returned as object to match the Serialize(object) signature.
                return player;
            }

            /// <summary>
            /// Returns a <see cref="string"/> that represents the current
            /// <see cref="PKR10_Response.PlayerResult"/>.
            /// </summary>
            /// <returns>A <see cref="string"/> that represents the current
            /// <see cref="PKR10_Response.PlayerResult"/>.</returns>
            public override string ToString()
            {
                // Only builds display text; it plays no part in Serialize or Deserialize.
                return string.Format("[PlayerResult: IdMatch={0}, UrlPlayback={1}, WinPlayer={2}, CashBet={3}, CashWinOrLose={4}, HandCards={5}, HighestCards={6}]", IdMatch, UrlPlayback, WinPlayer, CashBet, CashWinOrLose, HandCards, HighestCards);
            }
        }

    }
}
