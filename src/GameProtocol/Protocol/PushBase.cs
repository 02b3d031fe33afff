/*
 * Base class for the messages the server pushes without a request.
 */
using System.Collections.Generic;

namespace GameProtocol.Protocol
{
    public class PushBase : MessageBase
    {
        public PushBase()
            : base()
        {
        }

        public PushBase(Dictionary<byte, object> dict)
            : base(dict)
        {
        }
    }
}
