using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// Top categories.
    /// 
    /// CODE: PRX101
    /// </summary>
    public class PRX_TOPCATE_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_TOPCATE
        /// </summary>
        public PRX_TOPCATE_Response()
        {
            CodeRun = "PRX101";
        }

        /// <summary>
        /// Response PRX_TOPCATE client run
        /// </summary>
        /// <param name="data"></param>
        public PRX_TOPCATE_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX101";
        }
        [DataMember(Code = (byte)ParameterCode.TopCates, IsOptional = false)]
		public TopCate[] TopCates { get; set; }
        
		[DataMember(Code = (byte)ParameterCode.TextTopDaiGia, IsOptional = false)]
		public string TopDaiGiaName { get; set; }
        
		[DataMember(Code = (byte)ParameterCode.Url, IsOptional = false)]
		public string TopDaiGiaUrl { get; set; }
        
    }
}
