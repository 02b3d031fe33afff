/*
 * Mission request with command code "EVN51" that sends an optional MissionId under key 29 and a
 * required int MissionType under key 25.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN51_Request : MessageBase
    {
        public EVN51_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public EVN51_Request()
        {
            CodeRun = "EVN51";
        }

        /// <summary>
        /// EVN20 and EVN50 use the same keys for these fields, so only CodeRun distinguishes these
        /// three requests.
        /// </summary>
        [DataMember(Code = (byte)EVN_ParameterCode.MissionId, IsOptional = true)]
        public string MissionId { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.MissionType, IsOptional = false)]
        public int MissionType { get; set; }
    }
}
