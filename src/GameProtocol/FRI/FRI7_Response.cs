/*
 * Response for code "FRI7" that declares nothing beyond ResponseBase. Both constructors fix
 * CodeRun, the second after passing the data dictionary to the base.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.FRI
{
    public class FRI7_Response : ResponseBase
    {
        public FRI7_Response()
        {
            CodeRun = "FRI7";
        }

        public FRI7_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "FRI7";
        }
    }
}
