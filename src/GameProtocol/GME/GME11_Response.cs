/*
 * Response for code "GME11" that returns a required Language string and a string array,
 * ImgHelpUrls. The array sits under the literal key 30 rather than a GME_ParameterCode member.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME11_Response : ResponseBase
    {
        public GME11_Response()
        {
            CodeRun = "GME11";
        }

        public GME11_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "GME11";
        }

        [DataMember(Code = (byte)GME_ParameterCode.Language, IsOptional = false)]
        public string Language { get; set; }

        [DataMember(Code = 30, IsOptional = false)]
        public string[] ImgHelpUrls { get; set; }
    }
}
