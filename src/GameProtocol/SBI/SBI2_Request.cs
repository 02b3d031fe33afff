/*
 * Request tagged "SBI2" that names a game and a table and adds an integer join type and a
 * password, with all four parameters marked required.
 */
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.SBI
{
    public class SBI2_Request : RequestBase
    {
        public SBI2_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {
        }

        public SBI2_Request()
        {
            CodeRun = "SBI2";
        }

        [DataMember(Code = (byte)ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }

        [DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
        public string TableId { get; set; }

        [DataMember(Code = (byte)ParameterCode.JoinType, IsOptional = false)]
        public int JoinType { get; set; }
        /// <summary>
        /// Password is marked required like the other three fields, so it belongs to every SBI2
        /// request whatever JoinType holds.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Password, IsOptional = false)]
        public string Password { get; set; }

      
    }
}
