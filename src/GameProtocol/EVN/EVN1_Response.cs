/*
 * Response to EVN1 with the lucky wheel: the spins the player has left, the prizes on the wheel in
 * slot order, and the silver price of one more spin.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN1_Response : ResponseBase
    {
        public EVN1_Response()
        {
            CodeRun = "EVN1";
        }

        public EVN1_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "EVN1";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.NumSpin, IsOptional = false)]
        public int NumSpin { get; set; }

        [DataMember(Code = (byte)26, IsOptional = false)]
        public SpinData[] SpinDatas { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.CashBuySpin, IsOptional = false)]
        public long CashBuySpin { get; set; }

        /// <summary>
        /// One prize on the wheel: its label, its kind (0 spin, 1 silver, 2 gold, 3 nothing, 4 IDR,
        /// 5 gift) and its amount.
        /// </summary>
        public class SpinData
        {
            public SpinData()
            {
            }

            public string Name { get; set; }
            public int Type { get; set; }
            public long Value { get; set; }

            public static byte GetByteRegister()
            {
                return 74;
            }

            /// <summary>
            /// Writes Name as a length-prefixed string ("" when null), Type (4 bytes) and Value
            /// (8 bytes).
            /// </summary>
            public static byte[] Serialize(object obj)
            {
                SpinData _spin = (SpinData)obj;
                using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                {
                    using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m))
                    {
                        writer.Write(_spin.Name ?? "");
                        writer.Write(_spin.Type);
                        writer.Write(_spin.Value);
                    }
                    return m.ToArray();
                }
            }

            public static object Deserialize(byte[] bytes)
            {
                SpinData _spin = new SpinData();
                using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
                {
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(m))
                    {
                        _spin.Name = reader.ReadString();
                        _spin.Type = reader.ReadInt32();
                        _spin.Value = reader.ReadInt64();
                    }
                }
                return _spin;
            }

            public override string ToString()
            {
                return string.Format("[SpinData: Name={0}, Type={1}, Value={2}]", Name, Type, Value);
            }
        }
    }
}
