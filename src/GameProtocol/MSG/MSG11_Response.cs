/*
 * Response carrying an array of Chat records under required key 11. Both constructors set CodeRun
 * to MSG11.
 */
using Photon.SocketServer.Rpc;
using System.Collections.Generic;
using GameProtocol.Protocol;

namespace GameProtocol.MSG
{
    public class MSG11_Response : ResponseBase
    {
        public MSG11_Response()
        {
            CodeRun = "MSG11";
        }
        public MSG11_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "MSG11";
        }

        [DataMember(Code = 11, IsOptional = false)]
        public Chat[] Chats { get; set; }
    }
}
