/*
 * Builds the PAY10 response, which returns a WebCashs array under the PAY_ParameterCode.WebCashs
 * key. Serialize turns each WebCash into bytes and Deserialize turns them back. Both handle four
 * strings and then one int, in the same order. GetByteRegister gives the fixed code byte that goes
 * with this pair.
 */
using System.Collections.Generic;
using System.Linq;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PAY
{
	public class PAY10_Response : ResponseBase
	{
		public PAY10_Response()
		{
			CodeRun = "PAY10";
		}
		/// <summary>
		/// The base constructor runs first with the received data, so CodeRun is set to PAY10
		/// afterwards whatever the base did.
		/// </summary>
		public PAY10_Response(Dictionary<byte, object> data)
            : base(data)
        {
			CodeRun = "PAY10";
        }
        /// <summary>
        /// Request PAY 10
        /// </summary>
        [DataMember(Code = (byte)PAY_ParameterCode.WebCashs, IsOptional = false)]
		public WebCash[] WebCashs  { get; set; }
        public class WebCash
        {
            public WebCash()
            {
                
            }

            public string WebId { get; set; }
            public string Cash { get; set; }
            public string WebUrl { get; set; }
            public string Money { get; set; }
            public int CashType { get; set; }

            public static byte GetByteRegister()
            {
                return (byte)86;
            }

            public static byte[] Serialize(object obj)
            {
                WebCash customType = (WebCash)obj;
                using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                {
                    using (System.IO.BinaryWriter w = new System.IO.BinaryWriter(m))
                    {
                        // The layout is WebId, Cash, WebUrl and Money as length-prefixed strings,
                        // then CashType as a four-byte int. Every string must be non-null before
                        // it is written. Any change to this order must also be made in
                        // Deserialize.
                        w.Write(customType.WebId);
                        w.Write(customType.Cash);
                        w.Write(customType.WebUrl);
                        w.Write(customType.Money);
                        w.Write(customType.CashType);
                    }
                    return m.ToArray();
                }
            }

            public static object Deserialize(byte[] bytes)
            {
                WebCash type = new WebCash();
                using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
                {
                    using (System.IO.BinaryReader r = new System.IO.BinaryReader(m))
                    {
                        // Fields are read in the exact order Serialize wrote them. An array that
                        // is too short throws once the reader runs out, and leftover bytes are
                        // ignored.
                        type.WebId = r.ReadString();
                        type.Cash = r.ReadString();
                        type.WebUrl = r.ReadString();
                        type.Money = r.ReadString();
                        type.CashType = r.ReadInt32();

                    }
                }
                return type;
            }


            public override string ToString()
            {
                return string.Format("[WebCash: WebId={0}, Cash={1}, WebUrl={2}, Money={3}, CashType={4}]", WebId, Cash, WebUrl, Money, CashType);
            }
        }
	}
}
