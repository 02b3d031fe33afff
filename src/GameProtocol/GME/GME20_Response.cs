/*
 * Declares EventInGame, an event entry that converts itself to and from bytes with BinaryWriter
 * and BinaryReader. It also declares the "GME20" response, which carries an array of these entries
 * under GME_ParameterCode.Events. The two conversion methods must agree on field order and types,
 * and GetByteRegister supplies a constant byte that goes with them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System.IO;

namespace GameProtocol.GME
{
    public class EventInGame
    {
        public EventInGame() { }
        public string EventId { get; set; }
        public string Name { get; set; }
        public bool Reach { get; set; }
        public bool Available { get; set; }
        public int Extra { get; set; }

        public static byte GetByteRegister()
        {
            return 87;
        }

        /// <summary>
        /// Each bool takes 1 byte and Extra takes 4. For example, EventId "e1" and Name "x" give 3
        /// + 2 + 1 + 1 + 4 = 11 bytes. EventId and Name must be non-null.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            var value = (EventInGame)obj;
            using (var msm = new MemoryStream())
            {
                using (var bw = new BinaryWriter(msm))
                {
                    bw.Write(value.EventId);
                    bw.Write(value.Name);
                    bw.Write(value.Reach);
                    bw.Write(value.Available);
                    bw.Write(value.Extra);
                }

                return msm.ToArray();
            }
        }

        /// <summary>
        /// Reads in Serialize's order. Any non-zero byte in a bool position reads as true, and a
        /// short buffer throws EndOfStreamException.
        /// </summary>
        public static object Deserialize(byte[] bytes)
        {
            var value = new EventInGame();
            using (var msm = new MemoryStream(bytes))
            {
                using (var br = new BinaryReader(msm))
                {

                    value.EventId = br.ReadString();
                    value.Name = br.ReadString();
                    value.Reach = br.ReadBoolean();
                    value.Available = br.ReadBoolean();
                    value.Extra = br.ReadInt32();

                }

            }
            return value;
        }

        public override string ToString()
        {
            return string.Format("[EventInGame: EventId={0}, Name={1}, Reach={2}, Available={3}, Extra={4}]", EventId, Name, Reach, Available, Extra);
        }
    }

    public class GME20_Response : ResponseBase
    {
        public GME20_Response()
        {
            CodeRun = "GME20";
        }

        public GME20_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "GME20";
        }

        [DataMember(Code = (byte)GME_ParameterCode.Events, IsOptional = false)]
        public EventInGame[] Events { get; set; }
    }
}
