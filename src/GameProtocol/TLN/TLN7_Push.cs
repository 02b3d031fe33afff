/*
 * Round-winner push: TLN7_Push carries a required PlayerWin array under code 19, with CodeRun
 * "TLN7". PlayerWin holds a name, an order, two cash amounts and a card list. It converts to and
 * from bytes through a static Serialize and Deserialize pair that must keep the same field order.
 */
using System.Collections.Generic;
using System.IO;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.TLN
{
	public class PlayerWin
	{
		public PlayerWin() {}

		public string Username { get; set; }

		public int Order { get; set; }

		public long WCash { get; set; }

		public long Cash { get; set; }

		public int[] Cards { get; set; }

		public static byte GetByteRegister() {
		    return 119;
		}
		/// <summary>
		/// Layout is Username (length-prefixed), Order (4), WCash (8), Cash (8), card count (4) and
		/// 4 bytes per card. A 5-letter ASCII name with 2 cards gives 6+4+8+8+4+8 = 38 bytes.
		/// Username and Cards must be non-null.
		/// </summary>
		public static byte[] Serialize(object obj) {
		    PlayerWin item = (PlayerWin)obj;
		    using (MemoryStream m = new MemoryStream()) {
		        using (BinaryWriter writer = new BinaryWriter(m))
		        {
		        	 writer.Write(item.Username); 
		        	 writer.Write(item.Order); 
		        	 writer.Write(item.WCash); 
		        	 writer.Write(item.Cash); 
		        	 writer.Write(item.Cards.Length);
		                    foreach (int h in item.Cards)
		                    {
		                        writer.Write(h);
		                    }
		        }
		        return m.ToArray();
		    }
		}
		public static object Deserialize(byte[] bytes) {
		    PlayerWin item = new PlayerWin();
		    using (MemoryStream m = new MemoryStream(bytes, false)) {
		        using (BinaryReader reader = new BinaryReader(m))
		        {
		        	 item.Username = reader.ReadString(); 
		        	 item.Order = reader.ReadInt32(); 
		        	 item.WCash = reader.ReadInt64(); 
		        	 item.Cash = reader.ReadInt64(); 
		        	 // The count read here decides how many ints follow, so it must come right
		        	 // after Cash, as it does in Serialize.
		        	 var numCards = reader.ReadInt32();
		                    item.Cards = new int[numCards];
		                    for(int i = 0; i < numCards; i++)
		                    {
		                        item.Cards[i] = reader.ReadInt32();
		                    }
		        } 
		    }
		    return item;
		}
		
		 public override string ToString() 
		{ 
		return string.Format("[PlayerWin: Username={0}, Order={1}, WCash={2}, Cash={3}, Cards={4}]", 
			Username, Order, WCash, Cash, Cards); 
		}
	}

	public class TLN7_Push : MessageBase
	{

		public TLN7_Push()
		{
			this.CodeRun = "TLN7";
		}

		public TLN7_Push(Dictionary<byte, object> dict):base(dict)
		{
			this.CodeRun = "TLN7";
		}


		
		[DataMember(Code = (byte)TLN_ParameterCode.WinPlayers, IsOptional = false)]
		public PlayerWin[] WinPlayers {get;set;}

	}
}
