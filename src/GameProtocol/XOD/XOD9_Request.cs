/*
 * Defines a request message whose parameterless constructor tags it with the run code "XOD9".
 */
using Photon.SocketServer;
using GameProtocol.Protocol;

namespace GameProtocol.XOD
{
    public class XOD9_Request : RequestBase
    {
        public XOD9_Request(IRpcProtocol protocol, OperationRequest operationRequest)
        : base(protocol, operationRequest)
        {

        }
        public XOD9_Request()
        {
            // Only this empty constructor assigns the run code; the other leaves it to the base
            // class.
            CodeRun = "XOD9";
        }
    }
}
