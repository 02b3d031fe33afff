/*
 * Push message for code "EVN7" that holds an EventDay array under the literal parameter key 15.
 * Each constructor sets CodeRun, and the dictionary one does so after the base class has taken the
 * incoming parameters.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.EVN
{
    public class EVN7_Push : MessageBase
    {
        public EVN7_Push()
        {
            CodeRun = "EVN7";
        }

        public EVN7_Push(Dictionary<Byte, Object> dict)
            : base(dict)
        {
            CodeRun = "EVN7";
        }

        [DataMember(Code = 15)]
        public EventDay[] Event7Days { get; set; }
    }
}
