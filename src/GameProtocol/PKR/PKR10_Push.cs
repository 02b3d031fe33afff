/*
 * Builds the PKR10 message, which carries ResultPlayers with one PlayerResult per player: name,
 * cash, highest rank and an int array of highest cards. Serialize packs a PlayerResult and
 * Deserialize rebuilds it. Both use a layout in which the card array is written as a count
 * followed by that many ints. GetByteRegister returns the fixed code byte tied to this pair.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
	public class PKR10_Push : MessageBase
	{
		public PKR10_Push():base()
		{
			CodeRun = "PKR10";
		}

        /// <summary>
        ///  Broadcast Result Game Player Play
        /// </summary>
		public PKR10_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
			CodeRun = "PKR10";
        }
        
        public class PlayerResult
        {
            public PlayerResult()
            {
                
            }
            
            public string Username { get; set; }
            public long Cash { get; set; }
            public string HighestRank { get; set; }
            public int[] HighestCards { get; set; }

            public static byte GetByteRegister()
            {
                return (byte)13;
            }

            public static byte[] Serialize(object obj)
            {
                PlayerResult customType = (PlayerResult)obj;
                using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                {
                    using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(m))
                    {
                        // The layout is Username, then Cash as an eight-byte long, then
                        // HighestRank, then the card count as an int and each card as an int.
                        // HighestCards and both strings must be non-null. Username "a", Cash 1,
                        // HighestRank "b" and cards {3, 7} give 2 + 8 + 2 + 4 + 8 = 24 bytes.
                        w.Write(customType.Username);
                        w.Write(customType.Cash);
                        w.Write(customType.HighestRank);
                        w.Write(customType.HighestCards.Length);
                        for(int i = 0; i< customType.HighestCards.Length; i++)
                        {
                            w.Write(customType.HighestCards[i]);
                        }
                    }
                    return m.ToArray();
                }
            }

            public static object Deserialize(byte[] bytes)
            {
                PlayerResult type = new PlayerResult();
                using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
                {
                    using (System.IO.BinaryReader r = new System.IO.BinaryReader(m))
                    {
                        type.Username = r.ReadString();
                        type.Cash = r.ReadInt64();
                        type.HighestRank = r.ReadString();
                        // This count sizes the array, so it must be the value Serialize wrote. A
                        // negative count makes the allocation throw, and a count larger than the
                        // remaining ints throws on the read.
                        int n = r.ReadInt32();
                        type.HighestCards = new int[n];
                        for(int i = 0; i< n; i++)
                        {
                            type.HighestCards[i]= r.ReadInt32();
                        }
                    }
                }
                return type;
            }

            public override string ToString()
            {
                return string.Format("[PlayerResult: Username={0}, Cash={1}, HighestRank={2}, HighestCards={3}]", Username, Cash, HighestRank, HighestCards);
            }
        }

        [DataMember(Code = (byte)PKR_ParameterCode.ResultPlayers, IsOptional =false)]
        public PlayerResult[] ResultPlayers {get;set;}
	}
}
