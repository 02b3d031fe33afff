/*
 * Response for code "FRI5" whose only added parameter is ListFBUsers. It is a single required
 * string, not an array, and CodeRun is set in both constructors.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.FRI
{
    public class FRI5_Response : ResponseBase
    {
        public FRI5_Response()
        {
            CodeRun = "FRI5";
        }

        public FRI5_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "FRI5";
        }


        [DataMember(Code = (byte)FRI_ParameterCode.ListFBUsers, IsOptional = false)]
        public string ListFBUsers { get; set; }
    }
}
