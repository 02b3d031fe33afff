/*
 * Event request with command code "EVN40" that sends a required long earnings amount and a
 * required int date.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
namespace GameProtocol.EVN
{
    public class EVN40_Request : MessageBase
    {
        public EVN40_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public EVN40_Request()
        {
            CodeRun = "EVN40";
        }

        /// <summary>
        /// Its keys are 16 and 17, one higher than CMN7's 15 and 16 for the same fields, so the two
        /// layouts must be kept separate.
        /// </summary>
        [DataMember(Code = (byte)EVN_ParameterCode.Earn, IsOptional = false)]
        public long Earn { get; set; }

        [DataMember(Code = (byte)EVN_ParameterCode.Date, IsOptional = false)]
        public int Date { get; set; }
    }
}
