/*
 * Builds the PAY2 response, which carries Type, Msg, Serial, StartNonce and a Packages array, each
 * under its PAY_ParameterCode key. Each Package holds product, price, currency, link and bonus
 * fields. Serialize writes them to a byte array and Deserialize reads them back in the identical
 * order. GetByteRegister returns the fixed code byte for that pair, and ToString renders a Package
 * as brace-delimited text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
	public class PAY2_Response : ResponseBase
	{
		public PAY2_Response()
		{
			CodeRun = "PAY2";
		}
		/// <summary>
		/// The base constructor runs first with the received dictionary, so CodeRun ends as PAY2
		/// whatever the base did.
		/// </summary>
		public PAY2_Response(Dictionary<byte, object> data)
            : base(data)
        {
			CodeRun = "PAY2";
        }
        /// <summary>
        /// Request  PAY2
        /// </summary>
        [DataMember(Code = (byte)PAY_ParameterCode.Type, IsOptional = false)]
		public int Type  { get; set; }
		[DataMember(Code = (byte)PAY_ParameterCode.Msg, IsOptional = false)]
		public string Msg  { get; set; }
		[DataMember(Code = (byte)PAY_ParameterCode.Serial, IsOptional = false)]
		public int Serial  { get; set; }
		[DataMember(Code = (byte)PAY_ParameterCode.StartNonce, IsOptional = false)]
		public int StartNonce  { get; set; }
		[DataMember(Code = (byte)PAY_ParameterCode.Packages, IsOptional = false)]
		public Package[] Packages  { get; set; }
        /// <summary>
        /// A Package has six string properties and two int properties, and its amounts are kept as
        /// strings.
        /// </summary>
        public class Package
        {
            public Package()
            {
                
            }

            public string ProductId { get; set; }
            public string Money { get; set; }
            public string CashGold { get; set; }
            public string CashSiver { get; set; }
            public string Url { get; set; }
            public int TypeCoin { get; set; }
            public string Bonus { get; set; }
            public int TypeBonus { get; set; }
            public static byte GetByteRegister()
            {
                return (byte)89;
            }

            public static byte[] Serialize(object obj)
            {
                Package customType = (Package)obj;
                using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                {
                    using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(m))
                    {
                        // The layout is ProductId, Money, CashGold, CashSiver and Url as strings,
                        // then TypeCoin as a four-byte int, then Bonus as a string, then TypeBonus
                        // as an int. Because the first int is interleaved among the strings, a
                        // reader that took all the strings first would misread every field after
                        // Url. No string may be null.
                        w.Write(customType.ProductId);
                        w.Write(customType.Money);
                        w.Write(customType.CashGold);
                        w.Write(customType.CashSiver);
                        w.Write(customType.Url);
                        w.Write(customType.TypeCoin);
                        w.Write(customType.Bonus);
                        w.Write(customType.TypeBonus);
                    }
                    return m.ToArray();
                }
            }

            public static object Deserialize(byte[] bytes)
            {
                Package type = new Package();
                using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
                {
                    using (System.IO.BinaryReader r = new System.IO.BinaryReader(m))
                    {
                        // This mirrors Serialize step by step. An array that ends early throws,
                        // and trailing bytes are ignored.
                        type.ProductId = r.ReadString();
                        type.Money = r.ReadString();
                        type.CashGold = r.ReadString();
                        type.CashSiver = r.ReadString();
                        type.Url = r.ReadString();
                        type.TypeCoin = r.ReadInt32();
                        type.Bonus = r.ReadString();
                        type.TypeBonus = r.ReadInt32();
                    }
                }
                return type;
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                // Each value is appended separately instead of being concatenated, so a null
                // string prints as empty text. The ints are shown inside quotes.
                sb.Append("{ProductId: \"").Append(ProductId).Append("\", ");
                sb.Append("Money: \"").Append(Money).Append("\", ");
                sb.Append("CashGold: \"").Append(CashGold).Append("\", ");
                sb.Append("CashSiver: \"").Append(CashSiver).Append("\", ");
                sb.Append("Url: \"").Append(Url).Append("\", ");
				sb.Append("TypeCoin: \"").Append(TypeCoin).Append("\", ");
                 sb.Append("Bonus: \"").Append(Bonus).Append("\", ");
                sb.Append("TypeBonus: \"").Append(TypeBonus).Append("\"}");
                return sb.ToString();
            }
        }
	}
}
