/*
 * Defines two messages. UDT0 reports the client version, platform, device, network cell, channel,
 * language and utm marketing fields, and UDT2 sends only a language. Each field is a required
 * string bound to a byte parameter code, so a value is matched by its code, not by its place in
 * the class.
 */
using UnityEngine;
using GameProtocol.Protocol;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.UDT
{
    public class UDT0_Request : MessageBase
    {
        public UDT0_Request(IRpcProtocol rpcProtocol, OperationRequest operationRequest) : base(rpcProtocol, operationRequest)
        {
        }

        /// <summary>
        /// Calls the base parameterless constructor explicitly, then tags the message with the code
        /// string UDT0.
        /// </summary>
        public UDT0_Request() : base()
        {
            CodeRun = "UDT0";
        }

        //Version
        [DataMember(Code = (byte)UDT_ParameterCode.Version, IsOptional = false)]
        public string Version { get; set; }

        //Platform
        [DataMember(Code = (byte)UDT_ParameterCode.Platform, IsOptional = false)]
        public string Platform { get; set; }

        //DeviceName
        [DataMember(Code = (byte)UDT_ParameterCode.DeviceName, IsOptional = false)]
        public string DeviceName { get; set; }

        //Channel
        [DataMember(Code = (byte)UDT_ParameterCode.Channel, IsOptional = false)]
        public string Channel { get; set; }

        //MacAddr
        [DataMember(Code = (byte)UDT_ParameterCode.MacAddr, IsOptional = false)]
        public string MacAddr { get; set; }

        //Language
        [DataMember(Code = (byte)UDT_ParameterCode.Language, IsOptional = false)]
        public string Language { get; set; }

        //Imei
        [DataMember(Code = (byte)UDT_ParameterCode.Imei, IsOptional = false)]
        public string Imei { get; set; }

        //Cell
        [DataMember(Code = (byte)UDT_ParameterCode.CellId, IsOptional = false)]
        public string CellId { get; set; }

        //Mcc
        [DataMember(Code = (byte)UDT_ParameterCode.Mcc, IsOptional = false)]
        public string Mcc { get; set; }

        //Mnc
        [DataMember(Code = (byte)UDT_ParameterCode.Mnc, IsOptional = false)]
        public string Mnc { get; set; }

        //Lac
        [DataMember(Code = (byte)UDT_ParameterCode.Lac, IsOptional = false)]
        public string Lac { get; set; }

        [DataMember(Code = (byte)UDT_ParameterCode.Utm_Medium, IsOptional = false)]
        public string Utm_Medium { get; set; }

        [DataMember(Code = (byte)UDT_ParameterCode.Utm_Term, IsOptional = false)]
        public string Utm_Term { get; set; }

        [DataMember(Code = (byte)UDT_ParameterCode.Utm_Content, IsOptional = false)]
        public string Utm_Content { get; set; }

        /// <summary>
        /// The codes do not follow declaration order. Utm_Content uses 33 and Utm_Campaign uses 32,
        /// just as Mnc uses 18 and Mcc uses 19 above, so changing a code changes the key the value
        /// is sent under.
        /// </summary>
        [DataMember(Code = (byte)UDT_ParameterCode.Utm_Campaign, IsOptional = false)]
        public string Utm_Campaign { get; set; }
    }

    /// <summary>
    /// Its single Lang field uses parameter code 15, the same code UDT0 gives Language.
    /// </summary>
    public class UDT2_Request : MessageBase
    {
        public UDT2_Request(IRpcProtocol rpcProtocol, OperationRequest operationRequest) : base(rpcProtocol, operationRequest)
        {
        }

        public UDT2_Request()
        {
            CodeRun = "UDT2";
        }

        //Language
        [DataMember(Code = (byte)15, IsOptional = false)]
        public string Lang { get; set; }
    }
}
