/*
 * Push with command code "EVN1" that lists the events to show in the event popup: each with its
 * id, button label, and an Extra holding the description and the URL ("image|webview link").
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN1_Push : MessageBase
    {
        public EVN1_Push()
        {
            CodeRun = "EVN1";
        }

        public EVN1_Push(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "EVN1";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.Events, IsOptional = false)]
        public EventPush[] Events { get; set; }

        public class EventPush
        {
            public EventPush()
            {
                Extra = new EventExtra();
            }

            public string EventId { get; set; }
            public string Name { get; set; }
            public EventExtra Extra { get; set; }

            /// <summary>
            /// Url is an image URL, optionally followed by "|" and the link opened in a web view.
            /// </summary>
            public class EventExtra
            {
                public EventExtra()
                {
                }

                public string Url { get; set; }
                public string Desc { get; set; }

                public override string ToString()
                {
                    return string.Format("[EventExtra: Url={0}, Desc={1}]", Url, Desc);
                }
            }

            public static byte GetByteRegister()
            {
                return 81;
            }

            /// <summary>
            /// Writes EventId, Name, Extra.Url and Extra.Desc as length-prefixed strings; a null
            /// string (or a null Extra) is written as "", so Serialize does not throw.
            /// </summary>
            public static byte[] Serialize(object obj)
            {
                EventPush _event = (EventPush)obj;
                using (System.IO.MemoryStream m = new System.IO.MemoryStream())
                {
                    using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m))
                    {
                        writer.Write(_event.EventId ?? "");
                        writer.Write(_event.Name ?? "");
                        writer.Write(_event.Extra != null ? _event.Extra.Url ?? "" : "");
                        writer.Write(_event.Extra != null ? _event.Extra.Desc ?? "" : "");
                    }
                    return m.ToArray();
                }
            }

            public static object Deserialize(byte[] bytes)
            {
                EventPush _event = new EventPush();
                using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
                {
                    using (System.IO.BinaryReader reader = new System.IO.BinaryReader(m))
                    {
                        _event.EventId = reader.ReadString();
                        _event.Name = reader.ReadString();
                        _event.Extra.Url = reader.ReadString();
                        _event.Extra.Desc = reader.ReadString();
                    }
                }
                return _event;
            }

            public override string ToString()
            {
                return string.Format("[EventPush: EventId={0}, Name={1}, Extra={2}]", EventId, Name, Extra);
            }
        }
    }
}
