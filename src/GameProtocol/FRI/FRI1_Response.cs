/*
 * Response for code "FRI1" with no members beyond ResponseBase. Its constructors only fix CodeRun,
 * the second after handing the dictionary to the base class.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.FRI
{
    public class FRI1_Response : ResponseBase
    {
        public FRI1_Response()
        {
            CodeRun = "FRI1";
        }

        public FRI1_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "FRI1";
        }
    }
}
