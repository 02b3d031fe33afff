/*
 * Defines the GME5 request, the largest of these messages, with six required parameters: a game
 * id, a blind, a player count, a table type, a name and a password.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.GME
{
    public class GME5_Request : MessageBase
    {
        public GME5_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }
        public GME5_Request()
        {
            this.CodeRun = "GME5";
        }
    
        [DataMember(Code = (byte)GME_ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }
        /// <summary>
        /// Blind (0x1f, long) and TableType (0x30, int) have the same codes and types in GME6, and
        /// changing one message without the other makes the two disagree.
        /// </summary>
        [DataMember(Code = (byte)GME_ParameterCode.Blind, IsOptional = false)]
        public long Blind { get; set; }
        [DataMember(Code = (byte)0x20, IsOptional = false)]
        public int NumberPlayers { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.TableType, IsOptional = false)]
        public int TableType { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.TableName, IsOptional = false)]
        public string TableName { get; set; }
        [DataMember(Code = (byte)GME_ParameterCode.TablePassword, IsOptional = false)]
        public string TablePassword { get; set; }
    }
}
