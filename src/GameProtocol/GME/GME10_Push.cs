/*
 * Push for code "GME10" that carries an item URL, a nested GME10PlayerFrom object and a target
 * player name under the literal keys 26, 28 and 27. GME10PlayerFrom holds a Username and a Cash
 * value. It converts itself to bytes and back through a matching Serialize and Deserialize pair,
 * and GetByteRegister returns a constant byte that goes with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
using System.IO;

namespace GameProtocol.GME
{
    public class GME10_Push : MessageBase
    {
        public GME10_Push()
        {
            CodeRun = "GME10";
        }

        public GME10_Push(Dictionary<Byte, Object> dict)
            : base(dict)
        {
            CodeRun = "GME10";
        }

        [DataMember(Code = 26, IsOptional = false)]
        public string ItemUrl { get; set; }

        [DataMember(Code = 28, IsOptional = false)]
        public GME10PlayerFrom PlayerFrom { get; set; }

        [DataMember(Code = 27, IsOptional = false)]
        public string PlayerTo { get; set; }

        public class GME10PlayerFrom
        {
            public GME10PlayerFrom() { }

            public string Username { get; set; }
            public long Cash { get; set; }

            public static byte GetByteRegister()
            {
                return 71;
            }

            /// <summary>
            /// Writes Username as a length-prefixed UTF-8 string and then Cash as 8 bytes. For
            /// example, Username "ab" with any Cash gives 1 + 2 + 8 = 11 bytes. A null Username
            /// makes BinaryWriter throw.
            /// </summary>
            public static byte[] Serialize(object obj)
            {
                var value = (GME10PlayerFrom)obj;
                using (var msm = new MemoryStream())
                {
                    using (var bw = new BinaryWriter(msm))
                    {
                        bw.Write(value.Username);
                        bw.Write(value.Cash);

                    }

                    return msm.ToArray();
                }
            }

            /// <summary>
            /// Reads in the same order as Serialize. Fewer bytes than the fields need throws
            /// EndOfStreamException.
            /// </summary>
            public static object Deserialize(byte[] bytes)
            {
                var value = new GME10PlayerFrom();
                using (var msm = new MemoryStream(bytes))
                {
                    using (var br = new BinaryReader(msm))
                    {

                        value.Username = br.ReadString();
                        value.Cash = br.ReadInt64();
                    }
                }
                return value;
            }

            /// <summary>
            /// Builds JSON-like text. For example, Username "ab" and Cash 5 give {Username: "ab",
            /// Cash: 5}.
            /// </summary>
            public override string ToString()
            {
                StringBuilder str = new StringBuilder();
                str.Append("{Username: \"" + Username).Append("\", ");
                str.Append("Cash: " + Cash + "}");
                return str.ToString();
            }
        }


    }
}
