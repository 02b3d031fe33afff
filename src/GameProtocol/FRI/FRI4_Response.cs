/*
 * Response for code "FRI4" with no extra members. Both constructors assign CodeRun, the dictionary
 * one after the base constructor has run.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.FRI
{
    public class FRI4_Response : ResponseBase
    {
        public FRI4_Response()
        {
            CodeRun = "FRI4";
        }

        public FRI4_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "FRI4";
        }
    }
}
