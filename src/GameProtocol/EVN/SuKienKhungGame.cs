/*
 * Event record of the EVN0 response's Events array: an event's id and name, whether its goal is
 * reached and whether it is open now. It turns itself into bytes and back in a fixed field order
 * and reports a one-byte type code, so it can be carried as a nested value.
 */

namespace GameProtocol.EVN
{
    public class SuKienKhungGame
    {
        public SuKienKhungGame()
        {
        }

        public string EventId { get; set; }
        public string Name { get; set; }
        public bool Reach { get; set; }
        public bool Available { get; set; }

        public static byte GetByteRegister()
        {
            return 78;
        }

        /// <summary>
        /// Writes EventId and Name as length-prefixed strings, then Reach and Available as one byte
        /// each. A null string is written as "", so Serialize does not throw.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            SuKienKhungGame _event = (SuKienKhungGame)obj;
            using (System.IO.MemoryStream m = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m))
                {
                    writer.Write(_event.EventId ?? "");
                    writer.Write(_event.Name ?? "");
                    writer.Write(_event.Reach);
                    writer.Write(_event.Available);
                }
                return m.ToArray();
            }
        }

        public static object Deserialize(byte[] bytes)
        {
            SuKienKhungGame _event = new SuKienKhungGame();
            using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(m))
                {
                    _event.EventId = reader.ReadString();
                    _event.Name = reader.ReadString();
                    _event.Reach = reader.ReadBoolean();
                    _event.Available = reader.ReadBoolean();
                }
            }
            return _event;
        }

        public override string ToString()
        {
            return string.Format("[SuKienKhungGame: EventId={0}, Name={1}, Reach={2}, Available={3}]", EventId, Name, Reach, Available);
        }
    }
}
