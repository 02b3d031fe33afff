/*
 * Defines a request with no parameters of its own. The parameterless constructor tags it with
 * CodeRun "SBI31_XOD", and unlike SBI30_XOD it derives from RequestBase rather than MessageBase.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.XOD
{
    //BẮT ĐẦU LẬT BÀI
    public class SBI31_XOD_Request : RequestBase
    {

        public SBI31_XOD_Request (Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
		: base (protocol, operationRequest)
		{
            // use this constructor to let the protocol implementation create instances of your request
            // when deserializing an operation request		
		}

        public SBI31_XOD_Request ()
        {
            CodeRun = "SBI31_XOD";
        }
    }
}
