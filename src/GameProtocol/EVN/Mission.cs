/*
 * Mission record of the EVN2 response: its id and type, title, description (text before "|" is
 * shown, text after it says where to play), the silver it pays, progress as Completed of Total,
 * a link, whether the reward can be taken and whether it was taken. It turns itself into bytes and
 * back and reports a one-byte type code.
 */

namespace GameProtocol.EVN
{
    public class Mission
    {
        /// <summary>
        /// Mission kinds as the Type field carries them; the callers compare Type with (int)TYPE.X.
        /// </summary>
        public enum TYPE
        {
            WIN_GAME,
            SETTING,
            NAME,
            INFORMATION,
            PURCHASE
        }

        public Mission()
        {
        }

        public string MissionId { get; set; }
        public int Type { get; set; }
        public string Title { get; set; }
        public string Desc { get; set; }
        public long CashSilver { get; set; }
        public int Completed { get; set; }
        public int Total { get; set; }
        public string Url { get; set; }
        public bool Action { get; set; }
        public bool Received { get; set; }

        public static byte GetByteRegister()
        {
            return 75;
        }

        /// <summary>
        /// Writes the fields in declaration order; each string is length-prefixed and a null one is
        /// written as "", so Serialize does not throw.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            Mission _mission = (Mission)obj;
            using (System.IO.MemoryStream m = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m))
                {
                    writer.Write(_mission.MissionId ?? "");
                    writer.Write(_mission.Type);
                    writer.Write(_mission.Title ?? "");
                    writer.Write(_mission.Desc ?? "");
                    writer.Write(_mission.CashSilver);
                    writer.Write(_mission.Completed);
                    writer.Write(_mission.Total);
                    writer.Write(_mission.Url ?? "");
                    writer.Write(_mission.Action);
                    writer.Write(_mission.Received);
                }
                return m.ToArray();
            }
        }

        public static object Deserialize(byte[] bytes)
        {
            Mission _mission = new Mission();
            using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(m))
                {
                    _mission.MissionId = reader.ReadString();
                    _mission.Type = reader.ReadInt32();
                    _mission.Title = reader.ReadString();
                    _mission.Desc = reader.ReadString();
                    _mission.CashSilver = reader.ReadInt64();
                    _mission.Completed = reader.ReadInt32();
                    _mission.Total = reader.ReadInt32();
                    _mission.Url = reader.ReadString();
                    _mission.Action = reader.ReadBoolean();
                    _mission.Received = reader.ReadBoolean();
                }
            }
            return _mission;
        }

        public override string ToString()
        {
            return string.Format("[Mission: MissionId={0}, Type={1}, Title={2}, Desc={3}, CashSilver={4}, Completed={5}, Total={6}, Url={7}, Action={8}, Received={9}]", MissionId, Type, Title, Desc, CashSilver, Completed, Total, Url, Action, Received);
        }
    }
}
