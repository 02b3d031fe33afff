/*
 * Defines a RequestBase request tagged "XOD6" that sends a required SlotId under parameter 41. It
 * has the same shape as XOD5_Request apart from the tag.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;



namespace GameProtocol.XOD
{
    //ĐĂNG KÝ

    public class XOD6_Request : RequestBase
    {

        public XOD6_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest)
                : base(protocol, operationRequest)
        {
            // use this constructor to let the protocol implementation create instances of your request
            // when deserializing an operation request		
        }

        public XOD6_Request ()
        {
            CodeRun = "XOD6";
        }
        /// <summary>
        /// Set SlotId before sending, because key 41 is declared non-optional.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.SlotId, IsOptional = false)]
        public string SlotId { get; set; }
    }
}
