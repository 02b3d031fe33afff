/*
 * Holds one top-category entry and converts it to and from bytes as four length-prefixed strings,
 * CateId, GameName, Url and TopName, written and read in that order.
 */
using Photon.SocketServer.Rpc;

namespace GameProtocol.PRX {
	/// <summary>
	/// struct category
	/// </summary>
	public class TopCate {
		
		public TopCate() {
		}
		
		public string CateId {get; set;}
		public string GameName {get; set;}
		public string Url {get; set;}
		public string TopName {get; set;}
		
		/// <summary>
		/// Unique among this namespace's type codes.
		/// </summary>
		public static byte GetByteRegister() {
			return 79; }
		
		/// <summary>
		/// All four strings must be non-null; CateId "12" with three empty strings gives six bytes:
		/// 2,'1','2',0,0,0.
		/// </summary>
		public static byte[] Serialize(object obj){
			TopCate _topCate = (TopCate)obj;
			using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {
				using(System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m)) {
					writer.Write (_topCate.CateId);
					writer.Write (_topCate.GameName);
					writer.Write (_topCate.Url);
					writer.Write (_topCate.TopName);
				}
				return m.ToArray();
			}
		}

		/// <summary>
		/// Reading past the end of the bytes throws EndOfStreamException.
		/// </summary>
		public static object Deserialize(byte[] bytes) {
			TopCate _topCate = new TopCate ();
			using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes)) {
				using (System.IO.BinaryReader reader = new System.IO.BinaryReader (m)) {
					_topCate.CateId = reader.ReadString();
					_topCate.GameName = reader.ReadString();
					_topCate.Url = reader.ReadString();
					_topCate.TopName = reader.ReadString();
				}
			} 
			return _topCate;
		}
		
		public override string ToString () {
			return string.Format ("[TopCate: CateId={0}, GameName={1}, Url={2}, TopName={3}]", CateId, GameName, Url, TopName);
		}
	}
   
}
