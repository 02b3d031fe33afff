/*
 * Defines four messages. TLN0 carries a required integer array of cards under parameter code 10.
 * TLN1, TLN4 and TLN7 carry no fields and differ only in the code string that their parameterless
 * constructors set.
 */
using UnityEngine;
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.TLN
{
    public class TLN0_Request : MessageBase
    {
        /// <summary>
        /// Builds the message from a received operation request by passing the protocol and the
        /// request to the base. CodeRun is not assigned here.
        /// </summary>
        public TLN0_Request(IRpcProtocol protocol, OperationRequest operationRequest): base(protocol, operationRequest)
        {
           
        }

        public TLN0_Request()
        {
            CodeRun = "TLN0";
        }

        /// <summary>
        /// Marked as not optional, so a card array must be present under code 10.
        /// </summary>
        [DataMember(Code = (byte)TLN_ParameterCode.Cards, IsOptional = false)]
        public int[] Cards { get; set; }
    }

    public class TLN1_Request : MessageBase
    {
        public TLN1_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {

        }

        public TLN1_Request()
        {
            CodeRun = "TLN1";
        }
    }

    public class TLN4_Request : MessageBase
    {
        public TLN4_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {

        }

        public TLN4_Request()
        {
            CodeRun = "TLN4";
        }
    }

    public class TLN7_Request : MessageBase
    {
        public TLN7_Request(IRpcProtocol protocol, OperationRequest operationRequest) : base(protocol, operationRequest)
        {

        }

        public TLN7_Request()
        {
            CodeRun = "TLN7";
        }
    }
}
