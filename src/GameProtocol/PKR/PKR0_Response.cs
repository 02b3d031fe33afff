/*
 * Builds the PKR0 response, which carries only a required long Cashin under the PKR_ParameterCode
 * key. It shares the tag used by PKR0_Push but has no player name.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
    public class PKR0_Response : ResponseBase
    {
        public PKR0_Response() : base()
        {    
            CodeRun = "PKR0";
        }

        public PKR0_Response(Dictionary<byte, object> data) : base(data)
        {    
            CodeRun = "PKR0";
        }

        [DataMember(Code = (byte)PKR_ParameterCode.Cashin, IsOptional = false)]
        public long Cashin { get; set; }
    }
}
