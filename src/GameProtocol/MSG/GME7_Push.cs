/*
 * Push message GME7, declared in the MSG namespace, reporting a user at a game table: the
 * username, game and table ids, a seat position and a message, each required.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.MSG
{
    public class GME7_Push : MessageBase
    {
        public GME7_Push()
        {
            CodeRun = "GME7";
        }

        public GME7_Push(Dictionary<byte, object> dict) : base(dict)
        {
            CodeRun = "GME7";
        }

        [DataMember(Code = 11, IsOptional = false)]
        public string Username { get; set; }

        [DataMember(Code = 13, IsOptional = false)]
        public string GameId { get; set; }

        [DataMember(Code = 14, IsOptional = false)]
        public string TableId { get; set; }

        /// <summary>
        /// Position takes key 12, between Username at 11 and GameId at 13. Keys within one message
        /// must stay distinct, since they index one dictionary.
        /// </summary>
        [DataMember(Code = 12, IsOptional = false)]
        public int Position { get; set; }

        [DataMember(Code = 15, IsOptional = false)]
        public string Message { get; set; }
    }
}
