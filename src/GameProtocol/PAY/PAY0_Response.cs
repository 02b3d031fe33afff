/*
 * Builds the PAY0 response, which carries a list of InfoPayCate entries and a ConversionRate. Each
 * entry travels as a custom type. Serialize writes its fields into a byte array and Deserialize
 * rebuilds them, so the two must keep the same field order. GetByteRegister supplies the fixed
 * code byte that goes with this pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
	public class PAY0_Response : ResponseBase
	{
		public PAY0_Response()
		{
			CodeRun = "PAY0";
		}
		/// <summary>
		/// The base constructor runs first with the received dictionary, so CodeRun ends as PAY0
		/// whatever the base did with that data.
		/// </summary>
		public PAY0_Response(Dictionary<byte, object> data)
            : base(data)
        {
			CodeRun = "PAY0";
        }
        /// <summary>
        /// Request PAY 0
        /// </summary>
        [DataMember(Code = 11, IsOptional = false)]
		public InfoPayCate[] Pays  { get; set; }
		[DataMember(Code = 30, IsOptional = false)]
		public int ConversionRate  { get; set; }
        public class InfoPayCate
        {
            public InfoPayCate()
            {
                
            }

            public string cId { get; set; }
            public int Type { get; set; }
            public string Name { get; set; }

            public static byte GetByteRegister()
            {
                return (byte)65;
            }

            public static byte[] Serialize(object obj)
            {
                InfoPayCate customType = (InfoPayCate)obj;
                using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                {
                    using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(m))
                    {
                        // The wire order is cId, Name, Type, which differs from the declaration
                        // order, and Deserialize reads in this same order. Strings are written as
                        // length-prefixed UTF-8 and must not be null. The int takes four
                        // little-endian bytes, so cId "a", Name "b" and Type 5 give 01 61 01 62 05
                        // 00 00 00.
                        w.Write(customType.cId);
                        w.Write(customType.Name);
                        w.Write(customType.Type);
                        
                    }
                    return m.ToArray();
                }
            }

            public static object Deserialize(byte[] bytes)
            {
                InfoPayCate type = new InfoPayCate();
                using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
                {
                    using (System.IO.BinaryReader r = new System.IO.BinaryReader(m))
                    {
                        // Reading past the end of the array throws, and any trailing bytes are
                        // left unread.
                        type.cId = r.ReadString();
                        type.Name = r.ReadString();
                        type.Type = r.ReadInt32();
                       
                    }
                }
                return type;
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("{cId: \"" + cId).Append("\", ");
                sb.Append("Name: \"" + Name).Append("\", ");
                sb.Append("Type: " + Type + "}");
                return sb.ToString();
            }
        }
	}
}
