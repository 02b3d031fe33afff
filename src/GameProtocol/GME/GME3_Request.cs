/*
 * Holds the GME3 request, with one string and three int parameters under the consecutive codes
 * 0x10 to 0x13, all of them required.
 */
using System;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME3_Request : MessageBase
    {
        public GME3_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public GME3_Request()
        {
            this.CodeRun = "GME3";
        }
    
        /// <summary>
        /// These codes only need to be unique within this message, because other messages reuse the
        /// same byte values for unrelated fields, such as 0x13 for Channel in LGI2.
        /// </summary>
        [DataMember(Code = (byte)GME_ParameterCode.Filter, IsOptional = false)]
        public string Filter { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.Type, IsOptional = false)]
        public int Type { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.Start, IsOptional = false)]
        public int Start { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.Numget, IsOptional = false)]
        public int Numget { get; set; }
    }
}
