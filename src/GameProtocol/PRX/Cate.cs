/*
 * Holds one category record with its announcement count and turns it into bytes and back, writing
 * and reading the three properties in one fixed order. For example, CateId "a", CateName "bc" and
 * NumOfAnn 5 give nine bytes: 1,'a', 2,'b','c', then 5,0,0,0 as a little-endian Int32.
 */
using Photon.SocketServer.Rpc;

namespace GameProtocol.PRX {
	/// <summary>
	/// struct cate
	/// </summary>
	public class Cate {
		
		public Cate() {
		}
		
		public string CateId {get; set;}
		public string CateName {get; set;}
		public int NumOfAnn {get; set;}
		
		public static byte GetByteRegister() {
			return 67; }
		
		public static byte[] Serialize(object obj){
			Cate _cate = (Cate)obj;
			using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {
				using(System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m)) {
					writer.Write (_cate.CateId);
					writer.Write (_cate.CateName);
					writer.Write (_cate.NumOfAnn);
				}
				return m.ToArray();
			}
		}

		/// <summary>
		/// Throws EndOfStreamException if the bytes end before all three fields are read.
		/// </summary>
		public static object Deserialize(byte[] bytes) {
			Cate _cate = new Cate ();
			using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes)) {
				using (System.IO.BinaryReader reader = new System.IO.BinaryReader (m)) {
					_cate.CateId = reader.ReadString();
					_cate.CateName = reader.ReadString();
					_cate.NumOfAnn = reader.ReadInt32();
				}
			} 
			return _cate;
		}
		
		public override string ToString () {
			return string.Format ("[Cate: CateId={0}, CateName={1}, NumOfAnn={2}]", CateId, CateName, NumOfAnn);
		}
	}
   
}
