/*
 * Push in the MSG namespace whose CodeRun is "GME1", the same string that GME1_Response uses in
 * GameProtocol.GME. It carries Username, GameId, TableId, Position and Message, all required,
 * under the literal keys 11 to 15.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.MSG
{
    public class GME1_Push : MessageBase
    {
        public GME1_Push()
        {
            CodeRun = "GME1";
        }

        public GME1_Push(Dictionary<Byte, Object> dict)
            : base(dict)
        {
            CodeRun = "GME1";
        }

        [DataMember(Code = 11, IsOptional = false)]
        public string Username { get; set; }

        [DataMember(Code = 13, IsOptional = false)]
        public string GameId { get; set; }

        [DataMember(Code = 14, IsOptional = false)]
        public string TableId { get; set; }

        /// <summary>
        /// Position holds key 12 even though it is declared after keys 13 and 14. Each member is
        /// identified by its Code, not by where it appears in the class.
        /// </summary>
        [DataMember(Code = 12, IsOptional = false)]
        public int Position { get; set; }

        [DataMember(Code = 15, IsOptional = false)]
        public string Message { get; set; }
    }
}
