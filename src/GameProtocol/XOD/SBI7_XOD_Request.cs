/*
 * Has the same shape as SBI6_XOD_Request: a MessageBase with a required TableId under parameter
 * 36. It differs only in its CodeRun tag, "SBI_XOD7".
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.XOD
{
    public class SBI7_XOD_Request : MessageBase
    {

        public SBI7_XOD_Request (Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
		: base (protocol, operationRequest)
		{
            // use this constructor to let the protocol implementation create instances of your request
            // when deserializing an operation request		
		}

        public SBI7_XOD_Request ()
        {
            CodeRun = "SBI_XOD7";
        }
        /// <summary>
        /// Shares key 36 with SBI6_XOD_Request, so both read the table from the same parameter
        /// slot.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
        public string TableId { get; set; }
    }
}
