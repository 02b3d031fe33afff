/*
 * Response GME5 naming a game and a table by id under required keys 13 and 14. The constructors
 * set CodeRun after the base constructor, so it always ends as GME5.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.GME
{
    public class GME5_Response : ResponseBase
    {
        public GME5_Response()
        {
            CodeRun = "GME5";
        }
        public GME5_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "GME5";
        }

        [DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }

        [DataMember(Code = (byte)GME_ParameterCode.TableId, IsOptional = false)]
        public string TableId { get; set; }
    }

}
