/*
 * Request tagged "SBI1" with five required parameters: a game id, a level, a start position, a
 * count and a lobby type, each keyed by its ParameterCode entry.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.SBI
{
    public class SBI1_Request : RequestBase
    {
        public SBI1_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI1_Request()
        {
            CodeRun = "SBI1";
        }

        [DataMember(Code = (byte)ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }

        [DataMember(Code = (byte)ParameterCode.Level, IsOptional = false)]
        public int Level { get; set; }

        /// <summary>
        /// Start and Count go out under ReqStart and ReqCount with no bounds checked here, so zero
        /// or negative values are sent unchanged.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.ReqStart, IsOptional = false)]
        public int Start { get; set; }

        [DataMember(Code = (byte)ParameterCode.ReqCount, IsOptional = false)]
        public int Count { get; set; }

        [DataMember(Code = (byte)ParameterCode.LobbyType, IsOptional = false)]
        public int LobbyType { get; set; }

    }
}
