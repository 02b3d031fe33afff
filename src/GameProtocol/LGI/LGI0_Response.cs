/*
 * Login response LGI0 carrying the session id, display name, gold and silver balances and a mark
 * id, each a required member under its byte key.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.LGI
{
    public class LGI0_Response : ResponseBase
    {
        public LGI0_Response()
        {
            CodeRun = "LGI0";
        }
        public LGI0_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "LGI0";
        }

        [DataMember(Code = 12, IsOptional = false)]
        public string SessionId { get; set; }

        [DataMember(Code = (byte)LGI_ParameterCode.DisplayName, IsOptional = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// The (byte) casts change nothing, because Code is a byte and the other constants here fit
        /// one without a cast.
        /// </summary>
        [DataMember(Code = (byte)LGI_ParameterCode.CashGold, IsOptional = false)]
        public long CashGold { get; set; }

        [DataMember(Code = (byte)LGI_ParameterCode.CashSilver, IsOptional = false)]
        public long CashSilver { get; set; }

        [DataMember(Code = (byte)LGI_ParameterCode.MarkId, IsOptional = false)]
        public string MarkId { get; set; }
    }
}
