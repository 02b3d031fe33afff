/*
 * Chat record of a username and content text that turns itself into bytes and back and reports a
 * one-byte type code, so chat lines can be nested in messages such as the MSG11 response's Chats
 * array.
 */

namespace GameProtocol.MSG
{
    public class Chat
    {
        public Chat()
        {
        }
        public string Username { get; set; }
        public string Content { get; set; }


        public static byte GetByteRegister()
        {
            return (byte)'c';
        }

        /// <summary>
        /// Writes two length-prefixed UTF-8 strings in order. Username "bo" and Content "hi" give
        /// 3+3 = 6 bytes, and a null field makes the writer throw.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
            Chat chat = (Chat)obj;
            using (var serMem = new System.IO.MemoryStream())
            {
                using (var writer = new System.IO.BinaryWriter(serMem))
                {
                    writer.Write(chat.Username);
                    writer.Write(chat.Content);
                }
                return serMem.ToArray();
            }
        }

        /// <summary>
        /// Reads Username and then Content, mirroring Serialize; swapping the order on one side
        /// only would swap the two fields.
        /// </summary>
        public static object Deserialize(byte[] bytes)
        {
            var result = new Chat();
            using (var deserMem = new System.IO.MemoryStream(bytes))
            {
                using (var depkg = new System.IO.BinaryReader(deserMem))
                {
                    result.Username = depkg.ReadString();
                    result.Content = depkg.ReadString();
                }
            }
            return result;
        }

        public override string ToString()
        {
            return string.Format("[Chat: Username={0}, Content={1}]", Username, Content);
        }
    }



}
