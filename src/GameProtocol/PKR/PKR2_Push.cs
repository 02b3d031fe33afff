/*
 * Carries a push with each player's bet, cash-in and last action, plus the dealer, the small and
 * big blind names, and the next player to act. Each Player serialises in a fixed order: Username,
 * CashBet, CashIn, ActionId, ActionName. Deserialize must read the fields in that same order,
 * because the stream holds no tags. GetByteRegister supplies the type's byte, and ToString builds
 * a JSON-like string for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Photon.SocketServer.Rpc;
using System.IO;

namespace GameProtocol.PKR
{
    public class PKR2_Push : Protocol.MessageBase
    {
        public PKR2_Push()
        {
            CodeRun = "PKR2";
        }

        public PKR2_Push(Dictionary<byte, object> dict) : base(dict) {
            CodeRun = "PKR2";
        }

        /// <summary>
        /// Code 16 holds this file's own Player type, not the PKR1 or PKR4 one, so each message
        /// must be read with its own class.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.Players, IsOptional = false)]
        public Player[] Players { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.Dealer, IsOptional = false)]
        public string Dealer { set; get; }

        /// <summary>
        /// SmallBlind and BigBlind are strings under keys 33 and 34, the same keys PKR4_Push uses
        /// for them.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.SmallBlind, IsOptional = false)]
        public string SmallBlind { set; get; }

        [DataMember(Code = (byte)PKR_ParameterCode.BigBlind, IsOptional = false)]
        public string BigBlind { set; get; }

        /// <summary>
        /// Code 11 keys NextPlayer here and in every other message of this set that carries it.
        /// </summary>
        [DataMember(Code = (byte)PKR_ParameterCode.NextPlayer, IsOptional = false)]
        public string NextPlayer { set; get; }

        /// <summary>
        /// Player.
        /// </summary>
        public class Player
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PKR2_Push.Player"/> class.
            /// </summary>
            public Player() { }

            /// <summary>
            /// Gets or sets the name of the user.
            /// </summary>
            /// <value>The name of the user.</value>
            public string Username { set; get; }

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
            /// Gets the byte register.
            /// </summary>
            /// <returns>The byte register.</returns>
            public static byte GetByteRegister()
            {
                // Returns 12, distinct from the bytes returned by the other player classes here.
                return 12;
            }

            /// <summary>
            /// Serialize the specified obj.
            /// </summary>
            /// <param name="obj">Object.</param>
            public static byte[] Serialize(object obj)
            {
                // The cast throws if obj is not this Player type.
                Player info = (Player)obj;
                using (MemoryStream ms = new MemoryStream())
                {
                    using (BinaryWriter bw = new BinaryWriter(ms))
                    {
                        // Username and ActionName must be non-null, since
                        // BinaryWriter.Write(string) throws on null. Example: a player named "ab"
                        // takes 3 bytes for the name, 8 for CashBet, 8 for CashIn and 4 for
                        // ActionId, followed by ActionName's length byte and characters.
                        bw.Write(info.Username);
                        bw.Write(info.CashBet);
                        bw.Write(info.CashIn);
                        // ActionId is written as a four-byte int between the two longs and the
                        // final string, and Deserialize reads it at that same spot.
                        bw.Write(info.ActionId);
                        bw.Write(info.ActionName);
                    }
                    // The buffer is copied out after the writer's using block has flushed it.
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
                        // Each read must match Serialize in order and width: a string, two
                        // eight-byte longs, a four-byte int, then a string.
                        player.Username = br.ReadString();
                        player.CashBet = br.ReadInt64();
                        player.CashIn = br.ReadInt64();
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
                // Each value is concatenated with its separator before it is appended, so every
                // field adds its label and value in two Append calls.
                StringBuilder buffer = new StringBuilder("{");
                buffer.Append("\"uname\": \"").Append(this.Username + "\", ");
                buffer.Append("\"CashBet\": ").Append(this.CashBet + ", ");
                buffer.Append("\"CashIn\": ").Append(this.CashIn + ", ");
                buffer.Append("\"ActionID\": ").Append(this.ActionId + ", ");
                buffer.Append("\"ActionName\": \"").Append(this.ActionName + "\"}");
                return buffer.ToString();
            }
        }
    }
}
