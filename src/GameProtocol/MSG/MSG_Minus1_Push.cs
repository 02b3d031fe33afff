/*
 * Push message MSG-1 carrying a notice with text, a timeout in seconds, a type number and optional
 * parameters. The nested Param record, an image URL and a command number, turns itself into bytes
 * and back in a fixed order with a one-byte type code, so it can travel in the message under key
 * 15.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.MSG
{
    public class MSG_Minus1_Push : MessageBase
    {
        public MSG_Minus1_Push()
        {
            CodeRun = "MSG-1";
        }
        public MSG_Minus1_Push(Dictionary<byte, object> dict) : base(dict)
        {
            CodeRun = "MSG-1";
        }

        [DataMember(Code = (byte)MSG_ParameterCode.Message, IsOptional = false)]
        public string Message { get; set; }

        [DataMember(Code = 13, IsOptional = false)]
        public int TimeoutInSeconds { get; set; }

        [DataMember(Code = (byte)MSG_ParameterCode.Type, IsOptional = false)]
        public int Type { get; set; }

        /// <summary>
        /// This is the only optional member of the message, so its key may be missing from the
        /// incoming dictionary.
        /// </summary>
        [DataMember(Code = (byte)MSG_ParameterCode.Params, IsOptional = true)]
        public Param Params { get; set; }

        public class Param
        {
            public Param() { }
            public string ImgUrl { get; set; }
            public int Command { get; set; }

            /// <summary>
            /// Returns the byte of 'n', distinct from the 'm', 'R' and 'c' used by the other
            /// packable records here.
            /// </summary>
            public static byte GetByteRegister()
            {
                return (byte)'n';
            }

            /// <summary>
            /// Writes ImgUrl as a length-prefixed UTF-8 string, then Command as 4 bytes. ImgUrl "u"
            /// with Command 3 gives 2+4 = 6 bytes, and a null ImgUrl makes the writer throw.
            /// </summary>
            public static byte[] Serialize(object obj)
            {
                Param param = (Param)obj;
                using (var serMem = new System.IO.MemoryStream())
                {
                    using (var writer = new System.IO.BinaryWriter(serMem))
                    {
                        writer.Write(param.ImgUrl);
                        writer.Write(param.Command);
                    }
                    return serMem.ToArray();
                }
            }

            /// <summary>
            /// Reads the string and then the 4-byte integer, matching Serialize; fewer than the
            /// needed bytes raise EndOfStreamException.
            /// </summary>
            public static object Deserialize(byte[] bytes)
            {
                var result = new Param();
                using (var deserMem = new System.IO.MemoryStream(bytes))
                {
                    using (var depkg = new System.IO.BinaryReader(deserMem))
                    {
                        result.ImgUrl = depkg.ReadString();
                        result.Command = depkg.ReadInt32();
                    }
                }
                return result;
            }

            /// <summary>
            /// Builds JSON-like text; ImgUrl "u" with Command 3 yields {"ImgUrl": "u", "Command":
            /// 3}.
            /// </summary>
            public override string ToString()
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder("{");
                sb.Append("\"ImgUrl\": \"").Append(this.ImgUrl + "\", ");
                sb.Append("\"Command\": " + this.Command);
                sb.Append("}");
                return sb.ToString();
            }
        }


    }
}
