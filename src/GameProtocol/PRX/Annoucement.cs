/*
 * Holds one announcement record and turns it into a flat byte array and back. Serialize writes the
 * eight properties in declaration order with a BinaryWriter. Deserialize reads them back in that
 * same order, so the two field sequences must change together. GetByteRegister supplies the type's
 * byte code.
 */
using System;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PRX {
	/// <summary>
	/// struct annoucement
	/// </summary>
	public class Annoucement {
		
		public Annoucement() {
		}
		
		public string Id {get; set;}
		public string Title {get; set;}
		public int Type {get; set;}
		public string Player {get; set;}
		public string Url {get; set;}
		public int Status {get; set;}
		public string DisplayName {get; set;}
		public bool IsHotMail { get; set; }
		
		/// <summary>
		/// Returns a fixed code that no other type in this namespace uses, so keep it unique when
		/// adding types.
		/// </summary>
		public static byte GetByteRegister() {
			return 97; }
		
		/// <summary>
		/// Throws InvalidCastException for anything but an Annoucement, and BinaryWriter throws on
		/// a null string, so every string property must be set first.
		/// </summary>
		public static byte[] Serialize(object obj){
			Annoucement _annoucement = (Annoucement)obj;
			using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {
				using(System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m)) {
					writer.Write (_annoucement.Id);
					writer.Write (_annoucement.Title);
					writer.Write (_annoucement.Type);
					writer.Write (_annoucement.Player);
					writer.Write (_annoucement.Url);
					writer.Write (_annoucement.Status);
					writer.Write (_annoucement.DisplayName);
					writer.Write (_annoucement.IsHotMail);
				}
				// Taken after the writer's using block so the writer has been flushed; ToArray
				// still works on the closed stream.
				return m.ToArray();
			}
		}

		public static object Deserialize(byte[] bytes) {
			Annoucement _annoucement = new Annoucement ();
			using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes)) {
				using (System.IO.BinaryReader reader = new System.IO.BinaryReader (m)) {
					_annoucement.Id = reader.ReadString();
					_annoucement.Title = reader.ReadString();
					_annoucement.Type = reader.ReadInt32();
					_annoucement.Player = reader.ReadString();
					_annoucement.Url = reader.ReadString();
					_annoucement.Status = reader.ReadInt32();
					_annoucement.DisplayName = reader.ReadString();
					_annoucement.IsHotMail = reader.ReadBoolean();
				}
			} 
			return _annoucement;
		}
		
		public override string ToString () {
			return string.Format ("[Annoucement: Id={0}, Title={1}, Type={2}, Player={3}, Url={4}, Status={5}, DisplayName={6}, IsHotMail={7}]", Id, Title, Type, Player, Url, Status, DisplayName, IsHotMail);
		}
	}
   
}
