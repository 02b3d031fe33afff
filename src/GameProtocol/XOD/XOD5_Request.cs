/*
 * Defines a RequestBase request tagged "XOD5" that carries one required string, SlotId, as Photon
 * parameter 41.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;



namespace GameProtocol.XOD
{
    //KIỂM TRA TRẠNG THÁI VÍ
    public class XOD5_Request : RequestBase
    {

        public XOD5_Request(Photon.SocketServer.IRpcProtocol protocol, Photon.SocketServer.OperationRequest operationRequest) : base(protocol, operationRequest)
        {
            // use this constructor to let the protocol implementation create instances of your request
            // when deserializing an operation request		
        }

        public XOD5_Request()
        {
            CodeRun = "XOD5";
        }
        /// <summary>
        /// Uses the same key 41 as XOD6_Request's SlotId, and IsOptional = false marks it as
        /// required.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.SlotId, IsOptional = false)]
        public string SlotId { get; set; }
    }
}
