/*
 * Response for code "EVN5" that carries an array of FreeCoin entries under the
 * EVN_ParameterCode.FreeCoinMission key. Both constructors set CodeRun.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.EVN
{
    public class EVN5_Response : ResponseBase
    {
        public EVN5_Response()
        {
            CodeRun = "EVN5";
        }

        public EVN5_Response(Dictionary<Byte, Object> dict)
            : base(dict)
        {
            // CodeRun is assigned after base(dict) has run, so whatever the base constructor does,
            // the final value is "EVN5".
            CodeRun = "EVN5";
        }

        [DataMember(Code = (byte)EVN_ParameterCode.FreeCoinMission)]
        public FreeCoin[] FreeCoinMission { get; set; }

    }
}
