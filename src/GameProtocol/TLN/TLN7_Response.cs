/*
 * Response model carrying one PlayerUpdate under code 20, with CodeRun "TLN7". PlayerUpdate is a
 * five-field record. Serialize packs it as name, state, master flag, cash and position, and
 * Deserialize unpacks it in that same order.
 */
using System.Collections.Generic;
using System.IO;
using GameProtocol;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.TLN
{
	public class PlayerUpdate
	{
		public PlayerUpdate() {}

		public string Username { get; set; }

		public int PlayerState { get; set; }

		public bool IsMaster { get; set; }

		public long Cash { get; set; }

		public int Position { get; set; }

		public static byte GetByteRegister() {
		    return 85;
		}
		/// <summary>
		/// Output is the length-prefixed Username followed by a fixed 4+1+8+4 = 17 bytes, so "bob"
		/// gives 4+17 = 21 bytes. Username must be non-null.
		/// </summary>
		public static byte[] Serialize(object obj) {
		    PlayerUpdate item = (PlayerUpdate)obj;
		    using (MemoryStream m = new MemoryStream()) {
		        using (BinaryWriter writer = new BinaryWriter(m))
		        {
		        	 writer.Write(item.Username); 
		        	 writer.Write(item.PlayerState); 
		        	 writer.Write(item.IsMaster); 
		        	 writer.Write(item.Cash); 
		        	 writer.Write(item.Position); 
		        }
		        return m.ToArray();
		    }
		}
		public static object Deserialize(byte[] bytes) {
		    PlayerUpdate item = new PlayerUpdate();
		    using (MemoryStream m = new MemoryStream(bytes, false)) {
		        using (BinaryReader reader = new BinaryReader(m))
		        {
		        	 // Reads must mirror Serialize's order. Swapping IsMaster and Cash would read
		        	 // the bool byte as part of the long.
		        	 item.Username = reader.ReadString(); 
		        	 item.PlayerState = reader.ReadInt32(); 
		        	 item.IsMaster = reader.ReadBoolean(); 
		        	 item.Cash = reader.ReadInt64(); 
		        	 item.Position = reader.ReadInt32(); 
		        } 
		    }
		    return item;
		}
		
		 public override string ToString() 
		{ 
		return string.Format("[PlayerUpdate: Username={0}, PlayerState={1}, IsMaster={2}, Cash={3}, Position={4}]", 
			Username, PlayerState, IsMaster, Cash, Position); 
		}
	}

	public class TLN7_Response : ResponseBase
	{
		public TLN7_Response()
		{
			this.CodeRun = "TLN7";
		}

		public TLN7_Response(Dictionary<byte, object> data):base(data)
		{
			this.CodeRun = "TLN7";
		}


		
		/// <summary>
		/// Despite the plural name, this holds a single PlayerUpdate, not an array.
		/// </summary>
		[DataMember(Code = (byte)TLN_ParameterCode.UpdatePlayers, IsOptional = false)]
		public PlayerUpdate UpdatePlayers {get;set;}


	}
}
