/*
 * Response for code "FRI0" that lists friends under the required FRI_ParameterCode.Friends key.
 * The nested Friend type converts itself to bytes and back by hand. Serialize writes the eight
 * properties in a fixed order with BinaryWriter, and Deserialize reads them back in the same order
 * with BinaryReader, so the two methods together define one byte format. GetByteRegister supplies
 * a constant byte that goes with that pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.IO;

namespace GameProtocol.FRI
{
    public class FRI0_Response : ResponseBase
    {
        public FRI0_Response()
        {
            CodeRun = "FRI0";
        }

        public FRI0_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "FRI0";
        }

        [DataMember(Code = (byte)FRI_ParameterCode.Friends, IsOptional = false)]
        public Friend[] Friends { get; set; }

        public class Friend
        {
            public Friend() { }


            public string Uname { get; set; }
            public long CashGold { get; set; }
            public long CashSilver { get; set; }
            public int State { get; set; }
            public string GameId { get; set; }
            public string TableId { get; set; }
            public int Level { get; set; }
            public string DisplayName { get; set; }

            /// <summary>
            /// Returns the constant 107. The other hand-serialized types in this document return
            /// 71, 111 and 87.
            /// </summary>
            public static byte GetByteRegister()
            {
                return 107;
            }

            /// <summary>
            /// Strings are written as length-prefixed UTF-8, longs as 8 bytes and ints as 4. A
            /// Friend whose four strings are all empty therefore takes 4 + 16 + 8 = 28 bytes. Every
            /// string property must be non-null, because BinaryWriter.Write(string) throws on null.
            /// </summary>
            public static byte[] Serialize(object obj)
            {
                var value = (Friend)obj;
                using (var msm = new MemoryStream())
                {
                    using (var bw = new BinaryWriter(msm))
                    {
                        bw.Write(value.Uname);
                        bw.Write(value.CashGold);
                        bw.Write(value.CashSilver);
                        bw.Write(value.State);
                        bw.Write(value.GameId);
                        bw.Write(value.TableId);
                        bw.Write(value.Level);
                        bw.Write(value.DisplayName);
                    }

                    // The array is copied only after the writer is disposed, so its buffer has
                    // been flushed. MemoryStream.ToArray still works on the stream that disposal
                    // closed.
                    return msm.ToArray();
                }
            }

            /// <summary>
            /// Reads the fields in exactly Serialize's order and types. A buffer that is too short
            /// throws EndOfStreamException, and any bytes left over are ignored.
            /// </summary>
            public static object Deserialize(byte[] bytes)
            {
                var value = new Friend();
                using (var msm = new MemoryStream(bytes))
                {
                    using (var br = new BinaryReader(msm))
                    {

                        value.Uname = br.ReadString();
                        value.CashGold = br.ReadInt64();
                        value.CashSilver = br.ReadInt64();
                        value.State = br.ReadInt32();
                        value.GameId = br.ReadString();
                        value.TableId = br.ReadString();
                        value.Level = br.ReadInt32();
                        value.DisplayName = br.ReadString();

                    }

                }
                return value;
            }

            public override string ToString()
            {
                return string.Format("[Friend: Uname={0}, CashGold={1}, CashSilver={2}, State={3}, GameId={4}, TableId={5}, Level={6}, DisplayName={7}]", Uname, CashGold, CashSilver, State, GameId, TableId, Level, DisplayName);
            }
        }
    }
}
