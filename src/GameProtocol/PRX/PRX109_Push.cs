/*
 * Push message for code PRX109 that carries a username, a display name and a text, each tied by
 * DataMember to a ParameterCode key of the message's parameter map.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    public class PRX109_Push : MessageBase
    {
        /// <summary>
        /// Request to get PRX109
        /// </summary>
        public PRX109_Push()
        {
            CodeRun = "PRX109";
        }

        /// <summary>
        /// Response PRX109 client run
        /// </summary>
        /// <param name="dict">dict param</param>
        public PRX109_Push(Dictionary<byte, object> dict) : base(dict)
        {
            // Set after the base constructor runs, so it replaces any value the base assigned.
            CodeRun = "PRX109";
        }

		[DataMember(Code = (byte)ParameterCode.Username)]
        public string Username { get; set; }

        [DataMember(Code = (byte)ParameterCode.DisplayName)]
        public string DisplayName { get; set; }

        [DataMember(Code = (byte)ParameterCode.Message)]
        public string Message { get; set; }
    }
}
