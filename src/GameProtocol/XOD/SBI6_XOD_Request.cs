/*
 * Defines a request that names a table. The parameterless constructor tags it with CodeRun
 * "SBI_XOD6", and TableId travels as Photon parameter 36.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.XOD
{
    //WIN GAME
    public class SBI6_XOD_Request : MessageBase
    {

        public SBI6_XOD_Request (Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
		: base (protocol, operationRequest)
		{
            // use this constructor to let the protocol implementation create instances of your request
            // when deserializing an operation request		
		}

        public SBI6_XOD_Request ()
        {
            CodeRun = "SBI_XOD6";
        }
        /// <summary>
        /// IsOptional = false marks key 36 as a parameter the request must carry.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
        public string TableId { get; set; }
    }
}
