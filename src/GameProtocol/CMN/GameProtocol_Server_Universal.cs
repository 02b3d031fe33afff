/*
 * Defines request messages for the Photon server link, each a subclass of Protocol.MessageBase
 * with two constructors. The parameterless constructor builds an outgoing message and sets its run
 * code in CodeRun. The other constructor passes a received OperationRequest and its protocol to
 * the base. CMN messages add no fields, while ACC messages add properties whose DataMember codes
 * act as keys for values in the request's parameters.
 */
using Photon.SocketServer.Rpc;
using Photon.SocketServer;

namespace GameProtocol.CMN
{
    public class CMN0_Request : Protocol.MessageBase
    {
        /// <summary>
        /// Wraps an incoming request. It does not set CodeRun itself and leaves filling the object
        /// to the base constructor.
        /// </summary>
        public CMN0_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        /// <summary>
        /// Builds a message to send. CodeRun is the only value a CMN message sets.
        /// </summary>
        public CMN0_Request()
        {
            CodeRun = "CMN0";
        }
    }

    public class CMN1_Request : Protocol.MessageBase
    {
        public CMN1_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        public CMN1_Request()
        {
            CodeRun = "CMN1";
        }
    }

    public class CMN2_Request : Protocol.MessageBase
    {
        public CMN2_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        public CMN2_Request()
        {
            CodeRun = "CMN2";
        }
    }

    public class CMN2_V2_Request : Protocol.MessageBase
    {
        public CMN2_V2_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        public CMN2_V2_Request()
        {
            // The run code "CMN2.V2" has a dot where the class name has an underscore, so any
            // matching on run codes must use this exact string.
            CodeRun = "CMN2.V2";
        }
    }

    public class CMN3_Request : Protocol.MessageBase
    {
        public CMN3_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        public CMN3_Request()
        {
            CodeRun = "CMN3";
        }
    }

    public class CMN4_Request : Protocol.MessageBase
    {
        public CMN4_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        public CMN4_Request()
        {
            CodeRun = "CMN4";
        }
    }
}

namespace GameProtocol.ACC
{
    public class ACC0_Request : Protocol.MessageBase
    {
        public ACC0_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        public ACC0_Request()
        {
            CodeRun = "ACC0";
        }

        /// <summary>
        /// Code 11 is this value's parameter key, and IsOptional false marks it as required. ACC
        /// fields use keys 11 to 20 with no repeats, so a new field needs an unused key.
        /// </summary>
        [DataMember(Code = (byte)ACC_ParameterCode.UserName, IsOptional = false)]
        public string UserName { get; set; }
    }

    public class ACC1_Request : Protocol.MessageBase
    {
        public ACC1_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        public ACC1_Request()
        {
            CodeRun = "ACC1";
        }

        /// <summary>
        /// All three profile fields are optional, so a request may carry any subset of them. Their
        /// order here does not follow their keys 17, 13 and 14, since only the codes identify each
        /// value.
        /// </summary>
        [DataMember(Code = (byte)ACC_ParameterCode.FullName, IsOptional = true)]
        public string FullName { get; set; }

        [DataMember(Code = (byte)ACC_ParameterCode.Email, IsOptional = true)]
        public string Email { get; set; }

        [DataMember(Code = (byte)ACC_ParameterCode.Phone, IsOptional = true)]
        public string Phone { get; set; }
    }

    public class ACC2_Request : Protocol.MessageBase
    {
        public ACC2_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        public ACC2_Request()
        {
            CodeRun = "ACC2";
        }

        /// <summary>
        /// Both passwords are required strings, sent under keys 15 and 16.
        /// </summary>
        [DataMember(Code = (byte)ACC_ParameterCode.OldPass, IsOptional = false)]
        public string OldPass { get; set; }

        [DataMember(Code = (byte)ACC_ParameterCode.NewPass, IsOptional = false)]
        public string NewPass { get; set; }
    }

    public class ACC3_Request : Protocol.MessageBase
    {
        public ACC3_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        public ACC3_Request()
        {
            CodeRun = "ACC3";
        }

        [DataMember(Code = 12, IsOptional = false)]
        public string AvatarUrl { get; set; }
    }

    public class ACC4_Request : Protocol.MessageBase
    {
        public ACC4_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {

        }

        public ACC4_Request()
        {
            CodeRun = "ACC4";
        }

        /// <summary>
        /// Required under key 20 and names the receiving player. The two amounts below use keys 18
        /// and 19.
        /// </summary>
        [DataMember(Code = (byte)ACC_ParameterCode.PlayerTo, IsOptional = false)]
        public string PlayerTo { get; set; }

        /// <summary>
        /// The amounts are 64-bit longs, so values beyond int range, such as 3,000,000,000, still
        /// fit. Both amounts are required, even when one of them is zero.
        /// </summary>
        [DataMember(Code = (byte)ACC_ParameterCode.GoldCash, IsOptional = false)]
        public long GoldCash { get; set; }

        [DataMember(Code = (byte)ACC_ParameterCode.SilverCash, IsOptional = false)]
        public long SilverCash { get; set; }
    }
}
