/*
 * Mission request with command code "EVN20": MissionType under key 25 is required, while MissionId
 * under key 29 is optional and may be absent.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN20_Request : MessageBase
    {
        public EVN20_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public EVN20_Request()
        {
            CodeRun = "EVN20";
        }

        /// <summary>
        /// Because it is optional, the request can be read without this key, and MissionId then
        /// keeps its default of null.
        /// </summary>
        [DataMember(Code = (byte)EVN_ParameterCode.MissionId, IsOptional = true)]
        public string MissionId { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.MissionType, IsOptional = false)]
        public int MissionType { get; set; }
    }
}
