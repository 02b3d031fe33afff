/*
 * Holds one exchange item and converts it to and from bytes, mixing strings with a long and an
 * int. Field order and width must match between Serialize and Deserialize: PayCoin takes eight
 * bytes and Level four. Reading PayCoin with ReadInt32 instead would shift every later field.
 */
using Photon.SocketServer.Rpc;

namespace GameProtocol.PRX {
	/// <summary>
	/// struct exchange item
	/// </summary>
	public class ExItem {
		
		public ExItem() {
		}
		
		public string Id {get; set;}
		public long PayCoin {get; set;}
		public string Url {get; set;}
		public int Level {get; set;}
		public string Name {get; set;}
		
		/// <summary>
		/// Unique among the type codes in this namespace.
		/// </summary>
		public static byte GetByteRegister() {
			return 100; }
		
		public static byte[] Serialize(object obj){
			ExItem _exItem = (ExItem)obj;
			using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {
				using(System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m)) {
					writer.Write (_exItem.Id);
					writer.Write (_exItem.PayCoin);
					writer.Write (_exItem.Url);
					writer.Write (_exItem.Level);
					writer.Write (_exItem.Name);
				}
				return m.ToArray();
			}
		}

		public static object Deserialize(byte[] bytes) {
			ExItem _exItem = new ExItem ();
			using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes)) {
				using (System.IO.BinaryReader reader = new System.IO.BinaryReader (m)) {
					_exItem.Id = reader.ReadString();
					// An eight-byte read that matches the long written for PayCoin.
					_exItem.PayCoin = reader.ReadInt64();
					_exItem.Url = reader.ReadString();
					_exItem.Level = reader.ReadInt32();
					_exItem.Name = reader.ReadString();
				}
			} 
			return _exItem;
		}
		
		public override string ToString () {
			return string.Format ("[ExItem: Id={0}, PayCoin={1}, Url={2}, Level={3}, Name={4}]", Id, PayCoin, Url, Level, Name);
		}
	}
   
}
