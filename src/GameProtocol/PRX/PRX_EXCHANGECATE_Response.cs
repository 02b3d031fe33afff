using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// Exchange categories.
    /// 
    /// CODE: PRX110
    /// </summary>
    public class PRX_EXCHANGECATE_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_EXCHANGECATE
        /// </summary>
        public PRX_EXCHANGECATE_Response()
        {
            CodeRun = "PRX110";
        }

        /// <summary>
        /// Response PRX_EXCHANGECATE client run
        /// </summary>
        /// <param name="data"></param>
        public PRX_EXCHANGECATE_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX110";
        }
        [DataMember(Code = (byte)ParameterCode.ExchangeCates, IsOptional = false)]
		public ExchangeCate[] ExchangeCates { get; set; }
        
    }
}
