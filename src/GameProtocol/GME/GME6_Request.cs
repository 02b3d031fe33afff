/*
 * Holds the GME6 request, with a game id, a table type, a level and a blind; the fields are
 * declared out of code order, which has no effect because each parameter is keyed by its code.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME6_Request : MessageBase
    {
        public GME6_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public GME6_Request()
        {
            this.CodeRun = "GME6";
        }
    
        [DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.TableType, IsOptional = false)]
        public int TableType { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.Level, IsOptional = false)]
        public int Level { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.Blind, IsOptional = false)]
        public long Blind { get; set; }
    }
}
