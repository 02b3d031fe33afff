/*
 * Client request with command code "CMN7" that sends an earnings amount and an int date, both as
 * required parameters.
 */
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.CMN
{
    public class CMN7_Request : MessageBase
    {
        public CMN7_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) { }

        public CMN7_Request()
        {
            CodeRun = "CMN7";
        }

        /// <summary>
        /// The parameter key is 15 here, while EVN40 sends the same pair of fields under keys 16
        /// and 17.
        /// </summary>
        [DataMember(Code = (byte)CMN_ParameterCode.Earn, IsOptional = false)]
        public long Earn { get; set; }

        [DataMember(Code = (byte)CMN_ParameterCode.Date, IsOptional = false)]
        public int Date { get; set; }
    }
}
