/*
 * Operation has two constructors: the protocol-based one always throws InvalidOperationException,
 * so only the parameterless one is usable.
 */
using System;


namespace Photon.SocketServer.Rpc
{
    public class Operation
    {
        public Operation(IRpcProtocol rpcProtocol, OperationRequest operationRequest)
        {
            throw new InvalidOperationException("This method only available on server side\n Use Operation(Dictionary) instead!");
        }

        public Operation()
        {
        }

    }

}
