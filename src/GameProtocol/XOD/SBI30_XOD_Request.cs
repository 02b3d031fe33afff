/*
 * Carries one required string, ViewSlotId, as a Photon operation parameter. The parameterless
 * constructor tags an outgoing message with CodeRun, and the protocol constructor rebuilds the
 * message when a request is received.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.XOD
{
    //BỐC MIỄN PHÍ
    public class SBI30_XOD_Request : MessageBase
    {

        public SBI30_XOD_Request (Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
		: base (protocol, operationRequest)
		{
            // use this constructor to let the protocol implementation create instances of your request
            // when deserializing an operation request		
		}

        public SBI30_XOD_Request ()
        {
            CodeRun = "SBI30_XOD";
        }

        /// <summary>
        /// ViewSlotId travels under parameter key 57, and IsOptional = false marks that key as
        /// required.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.ViewSlotId, IsOptional = false)]
        public string ViewSlotId { get; set; }
    }
}
