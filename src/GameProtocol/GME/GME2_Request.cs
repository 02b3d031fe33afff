/*
 * Defines the GME2 request: four required parameters, each keyed by the byte code in its
 * DataMember attribute, with Price carried as a long rather than an int.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME2_Request : MessageBase
    {
        public GME2_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        /// <summary>
        /// The parameterless constructor is for building a message and tags it with its command
        /// code; the other constructor passes an existing protocol and operation request to
        /// MessageBase.
        /// </summary>
        public GME2_Request()
        {
            this.CodeRun = "GME2";
        }
    
        [DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.ToolId, IsOptional = false)]
        public string ToolId { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.Price, IsOptional = false)]
        public long Price { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.CashType, IsOptional = false)]
        public int CashType { get; set; }
    }
}
