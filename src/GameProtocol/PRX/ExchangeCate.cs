/*
 * Holds one exchange category and converts it to and from bytes. The layout is three
 * length-prefixed strings followed by Type as a four-byte little-endian int, read back in the same
 * order.
 */
using System;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PRX {
	/// <summary>
	/// struct exchange category
	/// </summary>
	public class ExchangeCate {
		
		public ExchangeCate() {
		}
		
		public string CateId {get; set;}
		public string CateName {get; set;}
		public string Url {get; set;}
		public int Type {get; set;}
		
		public static byte GetByteRegister() {
			return 66; }
		
		/// <summary>
		/// CateId, CateName and Url must be non-null, since BinaryWriter throws on a null string; a
		/// Type of 2 adds the bytes 2,0,0,0 at the end.
		/// </summary>
		public static byte[] Serialize(object obj){
			ExchangeCate _exchangeCate = (ExchangeCate)obj;
			using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {
				using(System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m)) {
					writer.Write (_exchangeCate.CateId);
					writer.Write (_exchangeCate.CateName);
					writer.Write (_exchangeCate.Url);
					writer.Write (_exchangeCate.Type);
				}
				return m.ToArray();
			}
		}

		/// <summary>
		/// Unread trailing bytes are ignored; too few bytes throw EndOfStreamException.
		/// </summary>
		public static object Deserialize(byte[] bytes) {
			ExchangeCate _exchangeCate = new ExchangeCate ();
			using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes)) {
				using (System.IO.BinaryReader reader = new System.IO.BinaryReader (m)) {
					_exchangeCate.CateId = reader.ReadString();
					_exchangeCate.CateName = reader.ReadString();
					_exchangeCate.Url = reader.ReadString();
					_exchangeCate.Type = reader.ReadInt32();
				}
			} 
			return _exchangeCate;
		}
		
		public override string ToString () {
			return string.Format ("[ExchangeCate: CateId={0}, CateName={1}, Url={2}, Type={3}]", CateId, CateName, Url, Type);
		}
	}
   
}
