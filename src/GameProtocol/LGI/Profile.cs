/*
 * Profile record of ten fields (names, id, email, link, a verified flag, gender, avatar and
 * locale) that turns itself into bytes and back in a fixed field order. It also reports a one-byte
 * type code, so it can be carried as a nested value. Serialize and Deserialize must stay mirror
 * images of each other.
 */

namespace GameProtocol.LGI
{
    public class Profile
    {
        public Profile()
        {
        }

        public string Firstname { get; set; }
        public string Lastname { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Link { get; set; }
        public bool Verified { get; set; }
        public string Gender { get; set; }
        public string Avatar { get; set; }
        public string Locale { get; set; }

        /// <summary>
        /// Returns the byte of 'R'; the other packable records here return 'm', 'n' and 'c', so
        /// this one stays distinct.
        /// </summary>
        public static byte GetByteRegister()
        {
            return (byte)'R';
        }

        /// <summary>
        /// Writes the nine strings as length-prefixed UTF-8 and Verified as a single byte, in
        /// declaration order. For example, every string "a" and Verified true give nine 2-byte
        /// strings plus 1 byte, or 19 bytes. Any null string makes the writer throw.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            Profile player = (Profile)obj;
            using (var serMem = new System.IO.MemoryStream())
            {
                using (var writer = new System.IO.BinaryWriter(serMem))
                {
                    writer.Write(player.Firstname);
                    writer.Write(player.Lastname);
                    writer.Write(player.Id);
                    writer.Write(player.Name);
                    writer.Write(player.Email);
                    writer.Write(player.Link);
                    writer.Write(player.Verified);
                    writer.Write(player.Gender);
                    writer.Write(player.Avatar);
                    writer.Write(player.Locale);
                }
                return serMem.ToArray();
            }
        }

        /// <summary>
        /// Reads back in the same order, taking one byte for Verified between Link and Gender.
        /// Input that is short throws, and input that is misaligned assigns fields wrongly.
        /// </summary>
        public static object Deserialize(byte[] bytes)
        {
            var result = new Profile();
            using (var deserMem = new System.IO.MemoryStream(bytes))
            {
                using (var depkg = new System.IO.BinaryReader(deserMem))
                {
                    result.Firstname = depkg.ReadString();
                    result.Lastname = depkg.ReadString();
                    result.Id = depkg.ReadString();
                    result.Name = depkg.ReadString();
                    result.Email = depkg.ReadString();
                    result.Link = depkg.ReadString();
                    result.Verified = depkg.ReadBoolean();
                    result.Gender = depkg.ReadString();
                    result.Avatar = depkg.ReadString();
                    result.Locale = depkg.ReadString();
                }
            }
            return result;
        }

        public override string ToString()
        {
            return string.Format("[Profile: Firstname={0}, Lastname={1}, Id={2}, Name={3}, Email={4}, Link={5}, Verified={6}, Gender={7}, Avatar={8}, Locale={9}]", Firstname, Lastname, Id, Name, Email, Link, Verified, Gender, Avatar, Locale);
        }

    }
}
