using System.Collections.Generic;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// PRX_115_GCM_SEND_ID Response
    /// </summary>
    public class PRX_GCMSendId_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_115_GCM_SEND_ID
        /// </summary>
        public PRX_GCMSendId_Response()
        {
            CodeRun = "PRX115";
        }

        /// <summary>
        /// Response PRX_115_GCM_SEND_ID client run
        /// </summary>
        /// <param name="data"></param>
        public PRX_GCMSendId_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX115";
        }
    }
}
