/*
 * Builds the PAY9 response, which lists PaymentHistories as Record entries. A Record holds six
 * strings and one int, CashType. Serialize writes them in declaration order and Deserialize reads
 * them back the same way. GetByteRegister returns the fixed code byte that goes with this pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
	public class PAY9_Response : ResponseBase
	{
		public PAY9_Response()
		{
			CodeRun = "PAY9";
		}
		/// <summary>
		/// The base constructor runs first with the received dictionary, so CodeRun is PAY9 when
		/// construction finishes.
		/// </summary>
		public PAY9_Response(Dictionary<byte, object> data)
            : base(data)
        {
			CodeRun = "PAY9";
        }
        /// <summary>
        /// Request  PAY9
        /// </summary>
        [DataMember(Code = 28, IsOptional = false)]
		public Record[] PaymentHistories  { get; set; }
        /// <summary>
        /// Time and Price are plain strings, and this class neither parses nor formats them.
        /// </summary>
        public class Record
        {
            public Record()
            {
                
            }

            public string Time { get; set; }
            public string Type { get; set; }
            public string Code { get; set; }
            public string Price { get; set; }
            public string CashGold { get; set; }
            public string CashSilver { get; set; }
            public int CashType { get; set; }
            public static byte GetByteRegister()
            {
                return (byte)70;
            }

            public static byte[] Serialize(object obj)
            {
                Record customType = (Record)obj;
                using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                {
                    using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(m))
                    {
                        // The layout is six length-prefixed strings followed by a four-byte int,
                        // and each string must be non-null. With every string one ASCII character
                        // long and CashType 3, the record is 6 × 2 + 4 = 16 bytes and ends with 03
                        // 00 00 00.
                        w.Write(customType.Time);
                        w.Write(customType.Type);
                        w.Write(customType.Code);
                        w.Write(customType.Price);
                        w.Write(customType.CashGold);
                        w.Write(customType.CashSilver);
                        w.Write(customType.CashType);
                    }
                    return m.ToArray();
                }
            }

            public static object Deserialize(byte[] bytes)
            {
                Record type = new Record();
                using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
                {
                    using (System.IO.BinaryReader r = new System.IO.BinaryReader(m))
                    {
                        // Fields are read in write order. An array shorter than the layout throws,
                        // and extra bytes are left unread.
                        type.Time = r.ReadString();
                        type.Type = r.ReadString();
                        type.Code = r.ReadString();
                        type.Price = r.ReadString();
                        type.CashGold = r.ReadString();
                        type.CashSilver = r.ReadString();
                        type.CashType = r.ReadInt32();
                    }
                }
                return type;
            }

            public override string ToString()
            {
                return string.Format("[Record: Time={0}, Type={1}, Code={2}, Price={3}, CashGold={4}, CashSilver={5}, CashType={6}]", Time, Type, Code, Price, CashGold, CashSilver, CashType);
            }
        }
	}
}
