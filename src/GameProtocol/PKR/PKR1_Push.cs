/*
 * Carries a push listing the room's players, each with one card, together with the dealer's name,
 * the dealer's card and a message. Player entries travel as bytes: Serialize writes Username then
 * Card, Deserialize reads them back in that order, and GetByteRegister gives the type's byte.
 * ToString renders a Player as a small JSON-like object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Photon.SocketServer.Rpc;
using System.IO;

namespace GameProtocol.PKR
{
    public class PKR1_Push : Protocol.MessageBase
    {
        public PKR1_Push()
        {
            CodeRun = "PKR1";
        }

        public PKR1_Push(Dictionary<byte, object> dict) : base(dict) {
            CodeRun = "PKR1";
        }

        /// <summary>
        /// Code 16 keys the Players array. PKR2_Push and PKR4_Push use the same key for their own,
        /// different Player types.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.Players, IsOptional = false)]
        public Player[] Players { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.Dealer, IsOptional = false)]
        public string Dealer { set; get; }

        /// <summary>
        /// DealerCard is a single int sent alongside the Dealer name under code 18.
        /// </summary>
        [DataMember(Code = 18, IsOptional = false)]
        public int DealerCard { set; get; }


        [DataMember(Code = (byte)PKR_ParameterCode.Message, IsOptional = false)]
        public string Message { set; get; }

        /// <summary>
        /// Class of player in the room.
        /// </summary>
        public class Player
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PKR1_Push.Player"/> class.
            /// </summary>
            public Player() { }

            /// <summary>
            /// Gets or sets the name of the user.
            /// </summary>
            /// <value>The name of the user.</value>
            public string Username { set; get; }

            /// <summary>
            /// Gets or sets the card.
            /// </summary>
            /// <value>The card.</value>
            public int Card { set; get; }

            /// <summary>
            /// Gets the byte register.
            /// </summary>
            /// <returns>The byte register.</returns>
            public static byte GetByteRegister()
            {
                // Returns 11, which differs from the 10, 12 and 14 returned by the other player
                // classes in these messages.
                return 11;
            }

            /// <summary>
            /// Serialize the specified obj.
            /// </summary>
            /// <param name="obj">Object.</param>
            public static byte[] Serialize(object obj)
            {
                Player info = (Player)obj;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (BinaryWriter bw = new BinaryWriter(ms))
                    {
                        // Username must not be null, because BinaryWriter.Write(string) throws on
                        // null. Example: Username "ab" with Card 7 gives 1 length byte, 2
                        // character bytes and 4 bytes for the int, 7 bytes in total.
                        bw.Write(info.Username);
                        bw.Write(info.Card);
                    }
                    // ToArray runs after the writer is disposed, and a closed MemoryStream still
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
                        // The read order must mirror Serialize: the string first, then the
                        // four-byte Card.
                        player.Username = br.ReadString();
                        player.Card = br.ReadInt32();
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
                // Example: Username "ab" and Card 7 produce {"uname": "ab", "card": 7}.
                StringBuilder buffer = new StringBuilder("{");
                buffer.Append("\"uname\": \"").Append(this.Username + "\", ");
                buffer.Append("\"card\": ").Append(this.Card + "}");
                return buffer.ToString();
            }
        }
    }
}
