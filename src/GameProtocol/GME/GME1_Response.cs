/*
 * Declares MagicTool, a six-property record that writes itself to bytes and reads itself back by
 * hand. It also declares the "GME1" response, which returns an array of MagicTool under the
 * literal key 44. Serialize and Deserialize must share one field order and one set of binary
 * types, and GetByteRegister gives the constant byte that goes with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;
using System.IO;

namespace GameProtocol.GME
{
    public class MagicTool
    {
        public MagicTool() { }
        public string ToolId { get; set; }
        public long Price { get; set; }
        public int Action { get; set; }
        public string Url { get; set; }
        public int Status { get; set; }
        public string Detail { get; set; }

        /// <summary>
        /// Returns 111, which differs from the 107, 71 and 87 used by the other such types in this
        /// document.
        /// </summary>
        public static byte GetByteRegister()
        {
            return 111;
        }

        /// <summary>
        /// The field order here is the byte format. With all three strings empty, the output is 3
        /// one-byte length prefixes + 8 for Price + 4 for Action + 4 for Status = 19 bytes. ToolId,
        /// Url and Detail must be non-null, or BinaryWriter throws.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            var value = (MagicTool)obj;
            using (var msm = new MemoryStream())
            {
                using (var bw = new BinaryWriter(msm))
                {
                    bw.Write(value.ToolId);
                    bw.Write(value.Price);
                    bw.Write(value.Action);
                    bw.Write(value.Url);
                    bw.Write(value.Status);
                    bw.Write(value.Detail);
                }

                return msm.ToArray();
            }
        }

        /// <summary>
        /// Must stay in step with Serialize. If the reads of Action and Status were swapped, both
        /// would still succeed silently, because both are 4-byte ints.
        /// </summary>
        public static object Deserialize(byte[] bytes)
        {
            var value = new MagicTool();
            using (var msm = new MemoryStream(bytes))
            {
                using (var br = new BinaryReader(msm))
                {

                    value.ToolId = br.ReadString();
                    value.Price = br.ReadInt64();
                    value.Action = br.ReadInt32();
                    value.Url = br.ReadString();
                    value.Status = br.ReadInt32();
                    value.Detail = br.ReadString();

                }

            }
            return value;
        }

        public override string ToString()
        {
            return string.Format("[MagicTool: ToolId={0}, Price={1}, Action={2}, Url={3}, Status={4}, Detail={5}]", ToolId, Price, Action, Url, Status, Detail);
        }
    }

    public class GME1_Response : ResponseBase
    {
        public GME1_Response()
        {
            CodeRun = "GME1";
        }

        public GME1_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "GME1";
        }

        [DataMember(Code = 44, IsOptional = false)]
        public MagicTool[] MagicTools { get; set; }
    }
}
