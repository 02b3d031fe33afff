/*
 * Response for code "FRI6" that carries one required boolean, ConditionBonusFriendFB, keyed by its
 * FRI_ParameterCode value. CodeRun is set by both constructors, in the dictionary case after the
 * base class has run.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.FRI
{
    public class FRI6_Response : ResponseBase
    {
        public FRI6_Response()
        {
            CodeRun = "FRI6";
        }

        public FRI6_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "FRI6";
        }

        [DataMember(Code = (byte)FRI_ParameterCode.ConditionBonusFriendFB, IsOptional = false)]
        public bool ConditionBonusFriendFB { get; set; }
    }
}
