/*
 * Builds the PAY1 response, which holds a pays array of InfoPay entries. Serialize packs an
 * InfoPay as Id, Type, Name into bytes, and Deserialize reads them back in that same order.
 * GetByteRegister returns the fixed code byte that goes with this pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
	public class PAY1_Response : ResponseBase
	{
		public PAY1_Response()
		{
			CodeRun = "PAY1";
		}
		/// <summary>
		/// The base constructor runs first with the received data, so CodeRun is PAY1 when
		/// construction finishes.
		/// </summary>
		public PAY1_Response(Dictionary<byte, object> data)
            : base(data)
        {
			CodeRun = "PAY1";
        }
        /// <summary>
        /// Request  PAY1
        /// </summary>
        [DataMember(Code = 10, IsOptional = false)]
		public InfoPay[] pays  { get; set; }
        public class InfoPay
        {
            public InfoPay()
            {
                
            }

            public string Id { get; set; }
            public int Type { get; set; }
            public string Name { get; set; }

            public static byte GetByteRegister()
            {
                return (byte)73;
            }

            public static byte[] Serialize(object obj)
            {
                InfoPay customType = (InfoPay)obj;
                using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                {
                    using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(m))
                    {
                        // Here the int sits between the two strings, unlike InfoPayCate in PAY0,
                        // which writes both strings first. Id "7", Type 2 and Name "x" give 01 37
                        // 02 00 00 00 01 78. Id and Name must be non-null.
                        w.Write(customType.Id);
                        w.Write(customType.Type);
                        w.Write(customType.Name);
                    }
                    return m.ToArray();
                }
            }

            public static object Deserialize(byte[] bytes)
            {
                InfoPay type = new InfoPay();
                using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
                {
                    using (System.IO.BinaryReader r = new System.IO.BinaryReader(m))
                    {
                        type.Id = r.ReadString();
                        type.Type = r.ReadInt32();
                        type.Name = r.ReadString();
                    }
                }
                return type;
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("{Id: \"" + Id).Append("\", ");
                sb.Append("Type: " + Type).Append(", ");
                sb.Append("Name: \"" + Name + "\"}");
                return sb.ToString();
            }
        }
	}
}
