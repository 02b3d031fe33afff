using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// Announcements in a category.
    /// 
    /// CODE: PRX106
    /// </summary>
    public class PRX_ANNSINCATE_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_ANNSINCATE
        /// </summary>
        public PRX_ANNSINCATE_Response()
        {
            CodeRun = "PRX106";
        }

        /// <summary>
        /// Response PRX_ANNSINCATE client run
        /// </summary>
        /// <param name="data"></param>
        public PRX_ANNSINCATE_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX106";
        }
        [DataMember(Code = (byte)ParameterCode.Total, IsOptional = false)]
		public int Total { get; set; }
        
		[DataMember(Code = (byte)ParameterCode.AnnoucementArray, IsOptional = false)]
		public Annoucement[] Anns { get; set; }
        
    }
}
