/*
 * Day record of the seven-day event (EVN4 response and EVN7 push): the day's place in the run, its
 * label, the silver it pays, whether it can be claimed now and whether it was already received.
 * It turns itself into bytes and back and reports a one-byte type code.
 */

namespace GameProtocol.EVN
{
    public class EventDay
    {
        public EventDay()
        {
        }

        public int DateOrder { get; set; }
        public string Day { get; set; }
        public long Earn { get; set; }
        public bool Action { get; set; }

        /// <summary>
        /// Lower-case as the callers spell it (SevenDayController reads evt.received).
        /// </summary>
        public bool received { get; set; }

        public static byte GetByteRegister()
        {
            return 68;
        }

        /// <summary>
        /// Writes DateOrder (4 bytes), Day as a length-prefixed string ("" when null), Earn (8 bytes),
        /// then Action and received as one byte each.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            EventDay _day = (EventDay)obj;
            using (System.IO.MemoryStream m = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m))
                {
                    writer.Write(_day.DateOrder);
                    writer.Write(_day.Day ?? "");
                    writer.Write(_day.Earn);
                    writer.Write(_day.Action);
                    writer.Write(_day.received);
                }
                return m.ToArray();
            }
        }

        public static object Deserialize(byte[] bytes)
        {
            EventDay _day = new EventDay();
            using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(m))
                {
                    _day.DateOrder = reader.ReadInt32();
                    _day.Day = reader.ReadString();
                    _day.Earn = reader.ReadInt64();
                    _day.Action = reader.ReadBoolean();
                    _day.received = reader.ReadBoolean();
                }
            }
            return _day;
        }

        public override string ToString()
        {
            return string.Format("[EventDay: DateOrder={0}, Day={1}, Earn={2}, Action={3}, received={4}]", DateOrder, Day, Earn, Action, received);
        }
    }
}
