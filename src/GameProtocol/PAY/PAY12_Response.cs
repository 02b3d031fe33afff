/*
 * Builds the PAY12 response, which sends a CardInfos array of Card entries. A Card mixes strings,
 * a bool and two ints. Serialize writes them in one fixed order and Deserialize reads them back in
 * that same order. GetByteRegister returns the fixed code byte for this pair, and ToString gives a
 * brace-delimited text form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
	public class PAY12_Response : ResponseBase
	{
		public PAY12_Response()
		{
			CodeRun = "PAY12";
		}
		/// <summary>
		/// The base constructor runs first with the received data, and only then is CodeRun set to
		/// PAY12.
		/// </summary>
		public PAY12_Response(Dictionary<byte, object> data)
            : base(data)
        {
			CodeRun = "PAY12";
        }
        /// <summary>
        /// Request PAY 12
        /// </summary>
        [DataMember(Code = 28, IsOptional = false)]
		public Card[] CardInfos  { get; set; }
        /// <summary>
        /// CashGold, CashSilver and Bonus are held and transmitted as strings, not numbers.
        /// </summary>
        public class Card
        {
            public Card()
            {
                
            }

            public string Pay { get; set; }
            public string CashGold { get; set; }
            public string CashSilver { get; set; }
            public bool IsNew { get; set; }
            public string Bonus { get; set; }
            public int Type { get; set; }
            public int BonusType { get; set; }

            public static byte GetByteRegister()
            {
                return (byte)72;
            }

            public static byte[] Serialize(object obj)
            {
                Card customType = (Card)obj;
                using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                {
                    using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(m))
                    {
                        // The layout is Pay, CashGold and CashSilver as strings, IsNew as one
                        // byte, Bonus as a string, then Type and BonusType as four-byte ints. For
                        // example, Pay "1", CashGold "2", CashSilver "3", IsNew true, Bonus "4"
                        // and both ints 0 give 2+2+2+1+2+4+4 = 17 bytes. No string may be null.
                        w.Write(customType.Pay);
                        w.Write(customType.CashGold);
                        w.Write(customType.CashSilver);
                        w.Write(customType.IsNew);
                        w.Write(customType.Bonus);
                        w.Write(customType.Type);
                        w.Write(customType.BonusType);
                    }
                    return m.ToArray();
                }
            }

            public static object Deserialize(byte[] bytes)
            {
                Card type = new Card();
                using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
                {
                    using (System.IO.BinaryReader r = new System.IO.BinaryReader(m))
                    {
                        // Reads must follow the write order field by field, because one mismatch
                        // shifts every later read.
                        type.Pay = r.ReadString();
                        type.CashGold = r.ReadString();
                        type.CashSilver = r.ReadString();
                        type.IsNew = r.ReadBoolean();
                        type.Bonus = r.ReadString();
                        type.Type = r.ReadInt32();
                        type.BonusType = r.ReadInt32();
                    }
                }
                return type;
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("{Pay: \"" + Pay).Append("\", ");
                sb.Append("CashGold: \"" + CashGold).Append("\", ");
                sb.Append("CashSilver: \"" + CashSilver).Append("\", ");
                // IsNew prints as True or False, while Type and BonusType are wrapped in quotes
                // even though they are ints.
                sb.Append("IsNew: " + IsNew).Append(", ");
                sb.Append("Bonus: \"" + Bonus + "\", ");
				sb.Append("Type: \"" + Type + "\", ");
                sb.Append("BonusType: \"" + BonusType + "\"}");
                return sb.ToString();
            }
        }
	}
}
