/*
 * Response LGI9 returning a captcha URL as a required string under key 23, with CodeRun set to
 * LGI9 by both constructors.
 */
using GameProtocol.Protocol;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.LGI
{
    public class LGI9_Response : ResponseBase
    {
        public LGI9_Response()
        {
            CodeRun = "LGI9";
        }

        public LGI9_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "LGI9";
        }

		[DataMember(Code = (byte)LGI_ParameterCode.CaptchaUrl, IsOptional = false)]
        public string CaptchaUrl { get; set; }
    }
}
