using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// Event list.
    /// 
    /// CODE: PRX108
    /// </summary>
    public class PRX_EVENT_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_EVENT
        /// </summary>
        public PRX_EVENT_Response()
        {
            CodeRun = "PRX108";
        }

        /// <summary>
        /// Response PRX_EVENT client run
        /// </summary>
        /// <param name="data"></param>
        public PRX_EVENT_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX108";
        }
        [DataMember(Code = (byte)ParameterCode.Events, IsOptional = false)]
		public Event[] Events { get; set; }
        
    }
}
