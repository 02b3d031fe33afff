/*
 * Defines a request that carries one table id under parameter code 11. Its parameterless
 * constructor tags the request with the code string SBI7.
 */
using UnityEngine;
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.SBI
{
    public class SBI7_Request : RequestBase
    {
        public SBI7_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        public SBI7_Request()
        {
            CodeRun = "SBI7";
        }

        //table id
        [DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
        public string TableId { get; set; }
    }
}
