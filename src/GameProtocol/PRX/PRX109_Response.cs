using System.Collections.Generic;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// PRX_109_PUSH Response
    /// </summary>
    public class PRX109_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_109_PUSH
        /// </summary>
        public PRX109_Response()
        {
            CodeRun = "PRX109";
        }

        /// <summary>
        /// Response PRX_109_PUSH client run
        /// </summary>
        /// <param name="data"></param>
        public PRX109_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX109";
        }
    }
}
