/*
 * List of games returned under key 18, as an array of Game. Game has a hand-written binary format
 * through a pair of static methods. Serialize writes GameId, GameName, IsShow, IsActive and
 * LobbyType with BinaryWriter, and Deserialize reads them back in the same order with
 * BinaryReader. The strings are length-prefixed UTF-8, the bools take one byte each and the int
 * takes four bytes little-endian. Reordering or adding a field in only one of the two methods
 * breaks every byte after that point.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace GameProtocol.CMN
{
    public class CMN3_Response : ResponseBase
    {
        public CMN3_Response()
        {
            CodeRun = "CMN3";
        }
        public CMN3_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "CMN3";
        }
        [DataMember(Code = 18, IsOptional = false)]
        public Game[] ListGames { get; set; }
        public class Game
        {
            public Game() { }
            public string GameId { get; set; }
            public string GameName { get; set; }
            public bool IsShow { get; set; }
            public bool IsActive { get; set; }
            public int LobbyType { get; set; }

            /// <summary>
            /// Returns the fixed byte 101 on every call.
            /// </summary>
            public static byte GetByteRegister()
            {
                return 101;
            }

            public static byte[] Serialize(object obj)
            {
                // Any object that is not a Game throws InvalidCastException, and a null GameId or
                // GameName makes BinaryWriter.Write throw.
                Game item = (Game)obj;

                using (MemoryStream m = new MemoryStream())
                {
                    using (BinaryWriter writer = new BinaryWriter(m))
                    {
                        writer.Write(item.GameId);
                        writer.Write(item.GameName);
                        writer.Write(item.IsShow);
                        writer.Write(item.IsActive);
                        writer.Write(item.LobbyType);
                    }
                    // ToArray is called after the writer is disposed, which flushes it, and it
                    // still works on the closed MemoryStream. For GameId "a", GameName "bc", true,
                    // false and 2, the result is 1,'a',2,'b','c',1,0,2,0,0,0, eleven bytes in all.
                    return m.ToArray();
                }
            }

            public static object Deserialize(byte[] bytes)
            {
                var item = new Game();
                using (MemoryStream m = new MemoryStream(bytes))
                {
                    using (BinaryReader reader = new BinaryReader(m))
                    {
                        // The reads must mirror Serialize's write order; input that is too short
                        // throws EndOfStreamException.
                        item.GameId = reader.ReadString();
                        item.GameName = reader.ReadString();
                        item.IsShow = reader.ReadBoolean();
                        item.IsActive = reader.ReadBoolean();
                        item.LobbyType = reader.ReadInt32();
                    }
                }
                return item;
            }
            /// <summary>
            /// LobbyType is left out. For GameId "g1", GameName "X", IsShow true and IsActive
            /// false, the result is "GameId": "g1", "GameName": "X", "IsShow": True, "IsActive":
            /// False, followed by a trailing comma and space.
            /// </summary>
            public override string ToString()
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("\"GameId\": \"").Append(GameId).Append("\", ");
                builder.Append("\"GameName\": \"").Append(GameName).Append("\", ");
                builder.Append("\"IsShow\": ").Append(IsShow).Append(", ");
                builder.Append("\"IsActive\": ").Append(IsActive).Append(", ");
                return builder.ToString();
            }

        }


    }
}
