/*
 * Final-result push: TLN10_Push carries a required array of PlayerResult records under code 23,
 * with CodeRun "TLN10". Each PlayerResult turns itself into bytes with Serialize and back with
 * Deserialize. Both write and read Username, Cash, Note and a jagged Extra table in a fixed order
 * that the two methods must keep identical.
 */
using System.Collections.Generic;
using System.IO;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.TLN
{
	public class PlayerResult
	{
		public PlayerResult() {}

		public string Username { get; set; }

		public long Cash { get; set; }

		public string Note { get; set; }

		public int[][] Extra { get; set; }

		public static byte GetByteRegister() {
		    return 32;
		}
		/// <summary>
		/// Extra is written as a row count, then each row's length and values, so Extra {{1,2},{3}}
		/// adds 4 + (4+8) + (4+4) = 24 bytes after Note. Username, Note, Extra and every row must
		/// be non-null.
		/// </summary>
		public static byte[] Serialize(object obj) {
		    PlayerResult item = (PlayerResult)obj;
		    using (MemoryStream m = new MemoryStream()) {
		        using (BinaryWriter writer = new BinaryWriter(m))
		        {
		        	 writer.Write(item.Username); 
		        	 writer.Write(item.Cash); 
		        	 writer.Write(item.Note); 
		        	 writer.Write(item.Extra.Length);
		                    foreach (int[] h in item.Extra)
		                    {
		                        writer.Write(h.Length);
		                        for (int k = 0; k < h.Length; k++) 
		                        {
		                            writer.Write(h[k]);
		                        }
		                    }
		        }
		        return m.ToArray();
		    }
		}
		public static object Deserialize(byte[] bytes) {
		    PlayerResult item = new PlayerResult();
		    using (MemoryStream m = new MemoryStream(bytes, false)) {
		        using (BinaryReader reader = new BinaryReader(m))
		        {
		        	 item.Username = reader.ReadString(); 
		        	 item.Cash = reader.ReadInt64(); 
		        	 item.Note = reader.ReadString(); 
		        	 // Each row's length is read just before its values, mirroring the writer.
		        	 // Rows of length zero come back as empty arrays.
		        	 var num_Extra = reader.ReadInt32();
		                    item.Extra = new int[num_Extra][];
		                    for(int i = 0; i < num_Extra; i++)
		                    {
		                        var numItems1 = reader.ReadInt32();
		                        item.Extra[i] = new int[numItems1];
		                        for(int j = 0; j < numItems1; j++)
		                        {
		                            item.Extra[i][j] = reader.ReadInt32();
		                        }
		                    }
		        } 
		    }
		    return item;
		}
		
		 public override string ToString() 
		{ 
		// Extra appears as its array type name, not its values.
		return string.Format("[PlayerResult: Username={0}, Cash={1}, Note={2}, Extra={3}]", 
			Username, Cash, Note, Extra); 
		}
	}

	public class TLN10_Push : MessageBase
	{

		public TLN10_Push()
		{
			this.CodeRun = "TLN10";
		}

		public TLN10_Push(Dictionary<byte, object> dict):base(dict)
		{
			this.CodeRun = "TLN10";
		}


		
		[DataMember(Code = (byte)TLN_ParameterCode.ResultPlayers, IsOptional = false)]
		public PlayerResult[] ResultPlayers {get;set;}

	}
}
