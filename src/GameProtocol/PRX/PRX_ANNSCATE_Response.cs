using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// Announcement categories.
    /// 
    /// CODE: PRX104
    /// </summary>
    public class PRX_ANNSCATE_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_ANNSCATE
        /// </summary>
        public PRX_ANNSCATE_Response()
        {
            CodeRun = "PRX104";
        }

        /// <summary>
        /// Response PRX_ANNSCATE client run
        /// </summary>
        /// <param name="data"></param>
        public PRX_ANNSCATE_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX104";
        }
        [DataMember(Code = (byte)ParameterCode.Categories, IsOptional = false)]
		public Cate[] Cates { get; set; }
        
		[DataMember(Code = (byte)ParameterCode.HotNewsCount, IsOptional = false)]
		public int NumHot { get; set; }
        
    }
}
