using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// Exchange history.
    /// 
    /// CODE: PRX112
    /// </summary>
    public class PRX_ExHistory_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_ExHistory
        /// </summary>
        public PRX_ExHistory_Response()
        {
            CodeRun = "PRX112";
        }

        /// <summary>
        /// Response PRX_ExHistory client run
        /// </summary>
        /// <param name="data"></param>
        public PRX_ExHistory_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX112";
        }
        [DataMember(Code = (byte)ParameterCode.ExchangeCates, IsOptional = false)]
		public ExchangeCate[] ExchangeCates { get; set; }
        
    }
}
