/*
 * Response LGI3 returning gold and silver balances, an avatar, game and table ids and a session
 * string, each required under its byte key.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.LGI
{
    public class LGI3_Response : ResponseBase
    {
		public LGI3_Response()
		{
			CodeRun = "LGI3";
		}
		
		public LGI3_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "LGI3";
        }

        [DataMember(Code = (byte)LGI_ParameterCode.CashGold, IsOptional = false)]
        public long CashGold { get; set; }

        [DataMember(Code = (byte)LGI_ParameterCode.CashSilver, IsOptional = false)]
        public long CashSilver { get; set; }

        [DataMember(Code = (byte)LGI_ParameterCode.Avatar, IsOptional = false)]
        public string Avatar { get; set; }

		/// <summary>
		/// GameId and TableId use keys 17 and 18 here, not 13 and 14 as in the GME responses.
		/// Session shares key 12 with SessionId in LGI0.
		/// </summary>
		[DataMember(Code = (byte)LGI_ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }

		[DataMember(Code = (byte)LGI_ParameterCode.TableId, IsOptional = false)]
        public string TableId { get; set; }
        
        [DataMember(Code = (byte)LGI_ParameterCode.Session, IsOptional = false)]
        public string Session { get; set; }
    }
}
