/*
 * Push LGI-1 carrying a user name under key 10 and a message under key 24. Unlike the other
 * messages here, its members leave IsOptional at the attribute default.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.LGI
{
    public class LGI_1_Push : MessageBase
    {
        public LGI_1_Push()
        {
            CodeRun = "LGI-1";
        }
        public LGI_1_Push(Dictionary<byte, object> dict) : base(dict)
        {
            CodeRun = "LGI-1";
        }

        [DataMember(Code = 10)]
        public string uname { get; set; }

        [DataMember(Code = (byte)LGI_ParameterCode.Message)]
        public string Message { get; set; }
    }
}
