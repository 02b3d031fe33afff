/*
 * Response GME6 with the same shape and keys as GME5, a game id under 13 and a table id under 14.
 * The two differ only in their CodeRun value.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.GME
{
    public class GME6_Response : ResponseBase
    {
        public GME6_Response()
        {
            CodeRun = "GME6";
        }
        public GME6_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "GME6";
        }

        [DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.TableId, IsOptional = false)]
        public string TableId { get; set; }
    }
}
