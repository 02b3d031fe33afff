using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// Items in an exchange category.
    /// 
    /// CODE: PRX111
    /// </summary>
    public class PRX_ItemsInExCate_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_ItemsInExCate
        /// </summary>
        public PRX_ItemsInExCate_Response()
        {
            CodeRun = "PRX111";
        }

        /// <summary>
        /// Response PRX_ItemsInExCate client run
        /// </summary>
        /// <param name="data"></param>
        public PRX_ItemsInExCate_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX111";
        }
        [DataMember(Code = (byte)ParameterCode.ExItems, IsOptional = false)]
		public ExItem[] ExItems { get; set; }
        
    }
}
