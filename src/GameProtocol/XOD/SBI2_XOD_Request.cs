/*
 * Request model for joining a table: game id, table id, join type and password are all required
 * members. Every constructor sets CodeRun to "SBI_XOD2".
 */
using GameProtocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.XOD
{
	public class SBI2_XOD_Request : RequestBase
	{
		public SBI2_XOD_Request()
		{
			this.CodeRun = "SBI_XOD2";
		}

		public SBI2_XOD_Request(IRpcProtocol protocol, OperationRequest operationRequest)
		: base(protocol, operationRequest)
		{
			this.CodeRun = "SBI_XOD2";
		}

		/// <summary>
		/// This overload also passes a SendParameters value of the protocol's own type to the base
		/// constructor. CodeRun is still set afterwards, as in the other two constructors.
		/// </summary>
		public SBI2_XOD_Request(IRpcProtocol protocol, OperationRequest operationRequest, GameProtocol.Protocol.SendParameters sendParameters)
		: base(protocol, operationRequest, sendParameters)
		{
			this.CodeRun = "SBI_XOD2";
		}
		
		[DataMember(Code = (byte)ParameterCode.GameId, IsOptional = false)]
		public string GameId {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
		public string TableId {get;set;}
		
		[DataMember(Code = 38, IsOptional = false)]
		public int JoinType {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Password, IsOptional = false)]
		public string Password {get;set;}
	}
}
