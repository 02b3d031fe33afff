using System.Collections.Generic;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// PRX_117_GET_LINK_SHARING_INFO Response
    /// </summary>
    public class PRX117_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_117_GET_LINK_SHARING_INFO
        /// </summary>
        public PRX117_Response()
        {
            CodeRun = "PRX117";
        }

        /// <summary>
        /// Response PRX_117_GET_LINK_SHARING_INFO client run
        /// </summary>
        /// <param name="data"></param>
        public PRX117_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX117";
        }
    }
}
