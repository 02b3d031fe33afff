/*
 * Builds the PAY8 response, which returns CashInTypes, an array of CashInType entries with three
 * string fields. Serialize writes Id, PayType and PayName as length-prefixed strings, and
 * Deserialize reads them back in that order. GetByteRegister returns the code byte tied to this
 * pair.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
	public class PAY8_Response : ResponseBase
	{
		public PAY8_Response()
		{
			CodeRun = "PAY8";
		}
		/// <summary>
		/// The base constructor runs first with the received data, and then CodeRun is set to PAY8.
		/// </summary>
		public PAY8_Response(Dictionary<byte, object> data)
            : base(data)
        {
			CodeRun = "PAY8";
        }
        /// <summary>
        /// Request PAY 8
        /// </summary>
        [DataMember(Code = 36, IsOptional = false)]
		public CashInType[] CashInTypes  { get; set; }
        public class CashInType
        {
            public CashInType()
            {
                
            }

            public string Id { get; set; }
            public string PayType { get; set; }
            public string PayName { get; set; }

            public static byte GetByteRegister()
            {
                return (byte)77;
            }

            public static byte[] Serialize(object obj)
            {
                CashInType customType = (CashInType)obj;
                using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                {
                    using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(m))
                    {
                        // All three values are strings, so each one costs a length prefix plus its
                        // UTF-8 bytes. For example, Id "1", PayType "2" and PayName "ab" give 2 +
                        // 2 + 3 = 7 bytes. None of them may be null.
                        w.Write(customType.Id);
                        w.Write(customType.PayType);
                        w.Write(customType.PayName);
                    }
                    return m.ToArray();
                }
            }

            public static object Deserialize(byte[] bytes)
            {
                CashInType type = new CashInType();
                using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
                {
                    using (System.IO.BinaryReader r = new System.IO.BinaryReader(m))
                    {
                        type.Id = r.ReadString();
                        type.PayType = r.ReadString();
                        type.PayName = r.ReadString();

                    }
                }
                return type;
            }

            /// <summary>
            /// string.Format prints a null field as empty text.
            /// </summary>
            public override string ToString()
            {
                return string.Format("[CashInType: Id={0}, PayType={1}, PayName={2}]", Id, PayType, PayName);
            }
        }
	}
}
