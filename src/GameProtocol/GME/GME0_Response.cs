/*
 * Response for code "GME0" with no fields of its own. Each constructor sets CodeRun, one of them
 * after base(data).
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME0_Response : ResponseBase
    {
        public GME0_Response()
        {
            CodeRun = "GME0";
        }

        public GME0_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "GME0";
        }
    }
}
