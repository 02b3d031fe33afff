/*
 * Free-coin task record of the EVN5 response: its type (1 video, 2 download, 3 like, 4 rate,
 * 5 connect Facebook), title, image, the silver it pays, whether the reward can be taken, whether
 * it was taken, its id and the link to open. It turns itself into bytes and back and reports a
 * one-byte type code.
 */

namespace GameProtocol.EVN
{
    public class FreeCoin
    {
        public FreeCoin()
        {
        }

        public int Type { get; set; }
        public string Title { get; set; }
        public string UrlImage { get; set; }
        public long CashSilver { get; set; }
        public bool Action { get; set; }
        public bool Received { get; set; }
        public string MissionId { get; set; }
        public string Url { get; set; }

        public static byte GetByteRegister()
        {
            return 76;
        }

        /// <summary>
        /// Writes the fields in declaration order; each string is length-prefixed and a null one is
        /// written as "", so Serialize does not throw.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            FreeCoin _coin = (FreeCoin)obj;
            using (System.IO.MemoryStream m = new System.IO.MemoryStream())
            {
                using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m))
                {
                    writer.Write(_coin.Type);
                    writer.Write(_coin.Title ?? "");
                    writer.Write(_coin.UrlImage ?? "");
                    writer.Write(_coin.CashSilver);
                    writer.Write(_coin.Action);
                    writer.Write(_coin.Received);
                    writer.Write(_coin.MissionId ?? "");
                    writer.Write(_coin.Url ?? "");
                }
                return m.ToArray();
            }
        }

        public static object Deserialize(byte[] bytes)
        {
            FreeCoin _coin = new FreeCoin();
            using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes))
            {
                using (System.IO.BinaryReader reader = new System.IO.BinaryReader(m))
                {
                    _coin.Type = reader.ReadInt32();
                    _coin.Title = reader.ReadString();
                    _coin.UrlImage = reader.ReadString();
                    _coin.CashSilver = reader.ReadInt64();
                    _coin.Action = reader.ReadBoolean();
                    _coin.Received = reader.ReadBoolean();
                    _coin.MissionId = reader.ReadString();
                    _coin.Url = reader.ReadString();
                }
            }
            return _coin;
        }

        public override string ToString()
        {
            return string.Format("[FreeCoin: Type={0}, Title={1}, UrlImage={2}, CashSilver={3}, Action={4}, Received={5}, MissionId={6}, Url={7}]", Type, Title, UrlImage, CashSilver, Action, Received, MissionId, Url);
        }
    }
}
