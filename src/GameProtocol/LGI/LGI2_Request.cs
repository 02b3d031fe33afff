/*
 * Carries the LGI2 request, which adds a channel and a captcha string to the LGI0 fields; the
 * shared fields keep LGI0's codes 0x0a and 0x0b.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.LGI
{
    public class LGI2_Request : MessageBase
    {
        public LGI2_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public LGI2_Request()
        {
            this.CodeRun = "LGI2";
        }
    
        [DataMember(Code = (byte)LGI_ParameterCode.Username, IsOptional = false)]
        public string Username { get; set; }
        [DataMember(Code = (byte)LGI_ParameterCode.Password, IsOptional = false)]
        public string Password { get; set; }
        /// <summary>
        /// Channel uses 0x13 here and in LGI5 and LGI6, so all three messages send it under the
        /// same key.
        /// </summary>
        [DataMember(Code = (byte)LGI_ParameterCode.Channel, IsOptional = false)]
        public string Channel { get; set; }
        [DataMember(Code = (byte)LGI_ParameterCode.Captcha, IsOptional = false)]
        public string Captcha { get; set; }
    }
}
