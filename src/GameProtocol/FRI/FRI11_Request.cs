/*
 * Request and response pair for code "FRI11". The request is built from a Photon OperationRequest
 * through the base class and carries a required Username under key 14. The response adds no fields
 * of its own.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.FRI
{
    public class FRI11_Request : MessageBase
    {
        public FRI11_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {
            CodeRun = "FRI11";
        }

        public FRI11_Request()
        {
            CodeRun = "FRI11";
        }

        [DataMember(Code = 14, IsOptional = false)]
        public string Username { get; set; }
    }

    public class FRI11_Response : ResponseBase
    {
        public FRI11_Response()
        {
            CodeRun = "FRI11";
        }

        public FRI11_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            CodeRun = "FRI11";
        }
    }
}
