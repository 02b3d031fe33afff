/*
 * Mission request with command code "EVN50" that sends an optional MissionId under key 29 and a
 * required int MissionType under key 25.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN50_Request : MessageBase
    {
        public EVN50_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public EVN50_Request()
        {
            CodeRun = "EVN50";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.MissionId, IsOptional = true)]
        public string MissionId { get; set; }

        /// <summary>
        /// A request read without key 25 fails the required-parameter check, although a missing key
        /// 29 does not.
        /// </summary>
        [DataMember(Code = (byte)EVN_ParameterCode.MissionType, IsOptional = false)]
        public int MissionType { get; set; }
    }
}
