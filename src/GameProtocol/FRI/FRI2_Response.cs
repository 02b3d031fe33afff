/*
 * Response for code "FRI2" that declares no parameters of its own. Each constructor sets CodeRun,
 * one of them after the base class has taken the received dictionary.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.FRI
{
    public class FRI2_Response : ResponseBase
    {
        public FRI2_Response()
        {
            CodeRun = "FRI2";
        }

        public FRI2_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "FRI2";
        }
    }
}
