/*
 * Response model for a table's state under CodeRun "SBI5": optional flags, a User record with a
 * full card list, a Player array holding only card counts, turn info, dropped cards and pot
 * values. User and Player each pack themselves into a compact byte layout with a static Serialize
 * and rebuild from it with a matching Deserialize. Both methods of a pair read and write fields in
 * identical order, so a change to one must be mirrored in the other.
 */
using System.Collections.Generic;
using System.IO;
using GameProtocol;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.SBI
{
	public class SBI5_TLN_Response : ResponseBase
	{
		public SBI5_TLN_Response()
		{
			this.CodeRun = "SBI5";
		}

		public SBI5_TLN_Response(Dictionary<byte, object> data):base(data)
		{
			this.CodeRun = "SBI5";
		}
		
		[DataMember(Code = (byte)ParameterCode.State, IsOptional = true)]
		public int State {get;set;}
		
		[DataMember(Code = 33, IsOptional = true)]
		public bool IsLock {get;set;}
		
		[DataMember(Code = 17, IsOptional = true)]
		public User UserObj {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Players, IsOptional = true)]
		public Player[] Players {get;set;}
		
		[DataMember(Code = 18, IsOptional = true)]
		public string CurrentPlayer {get;set;}
		
		[DataMember(Code = 19, IsOptional = true)]
		public int CurrentAction {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.TimeRemain, IsOptional = true)]
		public int TimeRemain {get;set;}
		
		[DataMember(Code = 21, IsOptional = true)]
		public int[] DropCards {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Jackpot, IsOptional = true)]
		public bool Jackpot {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.TotalPot, IsOptional = true)]
		public long TotalPot {get;set;}


		public class User 
		{
			public User() {}

			public int PlayerState { get; set; }

			public int[] Cards { get; set; }

			public long Cash { get; set; }

			public bool IsMaster { get; set; }

			public int Position { get; set; }

			/// <summary>
			/// Returns the constant 120. Player returns 122, and each other nested record returns
			/// its own distinct value.
			/// </summary>
			public static byte GetByteRegister() {
			    return 120;
			}
			/// <summary>
			/// Layout is PlayerState (4 bytes), card count (4), each card (4), Cash (8), IsMaster
			/// (1) and Position (4), so three cards give 4+4+12+8+1+4 = 33 bytes. Cards must be
			/// non-null.
			/// </summary>
			public static byte[] Serialize(object obj) {
			    User item = (User)obj;
			    using (MemoryStream m = new MemoryStream()) {
			        using (BinaryWriter writer = new BinaryWriter(m))
			        {
			        	 writer.Write(item.PlayerState); 
			        	 // The count prefix tells Deserialize how many ints belong to Cards before
			        	 // Cash begins. An empty array writes only a zero.
			        	 writer.Write(item.Cards.Length);
			                    foreach (int h in item.Cards)
			                    {
			                        writer.Write(h);
			                    }
			        	 writer.Write(item.Cash); 
			        	 writer.Write(item.IsMaster); 
			        	 writer.Write(item.Position); 
			        }
			        return m.ToArray();
			    }
			}
			public static object Deserialize(byte[] bytes) {
			    User item = new User();
			    using (MemoryStream m = new MemoryStream(bytes, false)) {
			        using (BinaryReader reader = new BinaryReader(m))
			        {
			        	 item.PlayerState = reader.ReadInt32(); 
			        	 // The count read from the stream sizes the array. A zero count yields an
			        	 // empty array, and a negative one makes the allocation throw.
			        	 var numCards = reader.ReadInt32();
			                    item.Cards = new int[numCards];
			                    for(int i = 0; i < numCards; i++)
			                    {
			                        item.Cards[i] = reader.ReadInt32();
			                    }
			        	 item.Cash = reader.ReadInt64(); 
			        	 item.IsMaster = reader.ReadBoolean(); 
			        	 item.Position = reader.ReadInt32(); 
			        } 
			    }
			    return item;
			}
			
			 public override string ToString() 
			{ 
			// string.Format prints Cards through its ToString, which shows the array type name
			// rather than the card values.
			return string.Format("[User: PlayerState={0}, Cards={1}, Cash={2}, IsMaster={3}, Position={4}]", 
				PlayerState, Cards, Cash, IsMaster, Position); 
			}
		}

		public class Player
		{
			public Player() {}

			public string Username { get; set; }

			public string DispName { get; set; }

			public int PlayerState { get; set; }

			public int NumberCard { get; set; }

			public long Cash { get; set; }

			public bool IsMaster { get; set; }

			public int Position { get; set; }

			public static byte GetByteRegister() {
			    return 122;
			}
			/// <summary>
			/// Strings are written length-prefixed (a 7-bit encoded length, then UTF-8 bytes), so
			/// Username "ab" takes 3 bytes, and the fixed tail after DispName is 4+4+8+1+4 = 21
			/// bytes. Username and DispName must be non-null, because BinaryWriter rejects a null
			/// string.
			/// </summary>
			public static byte[] Serialize(object obj) {
			    Player item = (Player)obj;
			    using (MemoryStream m = new MemoryStream()) {
			        using (BinaryWriter writer = new BinaryWriter(m))
			        {
			        	 writer.Write(item.Username); 
			        	 writer.Write(item.DispName); 
			        	 writer.Write(item.PlayerState); 
			        	 writer.Write(item.NumberCard); 
			        	 writer.Write(item.Cash); 
			        	 writer.Write(item.IsMaster); 
			        	 writer.Write(item.Position); 
			        }
			        return m.ToArray();
			    }
			}
			public static object Deserialize(byte[] bytes) {
			    Player item = new Player();
			    using (MemoryStream m = new MemoryStream(bytes, false)) {
			        using (BinaryReader reader = new BinaryReader(m))
			        {
			        	 // ReadString consumes the length prefix written by Serialize, so the two
			        	 // strings must be read first and in the same order.
			        	 item.Username = reader.ReadString(); 
			        	 item.DispName = reader.ReadString(); 
			        	 item.PlayerState = reader.ReadInt32(); 
			        	 item.NumberCard = reader.ReadInt32(); 
			        	 item.Cash = reader.ReadInt64(); 
			        	 item.IsMaster = reader.ReadBoolean(); 
			        	 item.Position = reader.ReadInt32(); 
			        } 
			    }
			    return item;
			}
			
			 public override string ToString() 
			{ 
			return string.Format("[Player: Username={0}, DispName={1}, PlayerState={2}, NumberCard={3}, Cash={4}, IsMaster={5}, Position={6}]", 
				Username, DispName, PlayerState, NumberCard, Cash, IsMaster, Position); 
			}
		}

	}
}
