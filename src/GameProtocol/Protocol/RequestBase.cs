/*
 * Base class for outgoing request messages; every constructor passes its arguments on to
 * MessageBase.
 */
using Photon.SocketServer;
using System.Collections.Generic;

namespace GameProtocol.Protocol
{
    public class RequestBase : MessageBase
    {
        public RequestBase(IRpcProtocol rpcProtocol, OperationRequest operationRequest)
            : base(rpcProtocol, operationRequest)
        {
        }

        public RequestBase(IRpcProtocol rpcProtocol, OperationRequest operationRequest, SendParameters sendParameters)
            : base(rpcProtocol, operationRequest, sendParameters)
        {
        }

        /// <summary>
        /// These two constructors receive no SendParameters, so each assigns a default-constructed
        /// one so the message always carries send parameters.
        /// </summary>
        public RequestBase(Dictionary<byte, object> dict)
            : base(dict)
        {
            SendParameters = new SendParameters();
        }

        public RequestBase()
            : base()
        {
            SendParameters = new SendParameters();
        }
    }
}
