/*
 * Response GME3 returning a total count and an array of player records, each with a name, gold and
 * silver balances, avatar, display name and state. The nested PlayerInfo turns itself into bytes
 * and back in a fixed field order and reports a one-byte type code, so the array can travel inside
 * the message under key 21.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.GME
{
    public class GME3_Response : ResponseBase
    {
        public GME3_Response()
        {
            CodeRun = "GME3";
        }

        public GME3_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "GME3";
        }

        [DataMember(Code = (byte)GME_ParameterCode.Total, IsOptional = false)]
        public int Total { get; set; }

        [DataMember(Code = (byte)21, IsOptional = false)]
        public PlayerInfo[] infoPlayers { get; set; }

        public class PlayerInfo
        {
            public PlayerInfo()
            {
            }

            public string Username { get; set; }
            public long CashGold { get; set; }
            public long CashSilver { get; set; }
            public string Avatar { get; set; }
            public string DisplayName { get; set; }
            public int State { get; set; }

            /// <summary>
            /// Returns the byte of the character 'm' as this record's type code; the other packable
            /// records here use 'R', 'n' and 'c'.
            /// </summary>
            public static byte GetByteRegister()
            {
                return (byte)'m';
            }

            /// <summary>
            /// Writes the six fields in declaration order: each string as a length prefix plus
            /// UTF-8 bytes, the balances as 8-byte integers and State as a 4-byte integer. For
            /// example, Username "ab", Avatar "a1" and DisplayName "x" give 3+8+8+3+2+4 = 28 bytes.
            /// A null string makes BinaryWriter throw, and a non-PlayerInfo obj fails the cast.
            /// </summary>
            public static byte[] Serialize(object obj)
            {
                PlayerInfo player = (PlayerInfo)obj;
                using (var serMem = new System.IO.MemoryStream())
                {
                    using (var writer = new System.IO.BinaryWriter(serMem))
                    {
                        writer.Write(player.Username);
                        writer.Write(player.CashGold);
                        writer.Write(player.CashSilver);
                        writer.Write(player.Avatar);
                        writer.Write(player.DisplayName);
                        writer.Write(player.State);
                    }
                    // ToArray runs after the writer's using block, so all data is flushed, and
                    // MemoryStream.ToArray still works after disposing the writer has closed the
                    // stream.
                    return serMem.ToArray();
                }
            }

            /// <summary>
            /// Reads in exactly the order Serialize writes; changing the order or a type on one
            /// side only misreads every later field. Short input raises EndOfStreamException.
            /// </summary>
            public static object Deserialize(byte[] bytes)
            {
                var result = new PlayerInfo();
                using (var deserMem = new System.IO.MemoryStream(bytes))
                {
                    using (var depkg = new System.IO.BinaryReader(deserMem))
                    {
                        result.Username = depkg.ReadString();
                        result.CashGold = depkg.ReadInt64();
                        result.CashSilver = depkg.ReadInt64();
                        result.Avatar = depkg.ReadString();
                        result.DisplayName = depkg.ReadString();
                        result.State = depkg.ReadInt32();
                    }
                }
                return result;
            }
            public override string ToString()
            {
                return string.Format("[PlayerInfo: Username={0}, CashGold={1}, CashSilver={2}, Avatar={3}, DisplayName={4}, State={5}]", Username, CashGold, CashSilver, Avatar, DisplayName, State);
            }
        }
    }
}
