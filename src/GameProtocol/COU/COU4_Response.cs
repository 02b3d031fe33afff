/*
 * Response to COU4 with no fields of its own; only ErrorCode and ErrorMsg are read.
 */
using System.Collections.Generic;
using GameProtocol.Protocol;

namespace GameProtocol.COU
{
    public class COU4_Response : ResponseBase
    {
        public COU4_Response()
        {
            CodeRun = "COU4";
        }

        public COU4_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "COU4";
        }
    }
}
