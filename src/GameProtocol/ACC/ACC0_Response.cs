/*
 * Account reply holding a name, email and phone string, gold and silver balances as long, and an
 * Int32 level, keyed 17, 13, 14, 18, 19 and 23. The keys need not follow the declaration order.
 */
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;
using System;
using System.Collections.Generic;

namespace GameProtocol.ACC
{
    public class ACC0_Response : ResponseBase
    {
        public ACC0_Response()
        {
            // Both constructors set CodeRun after the base constructor has run, so CodeRun ends up
            // as "ACC0" either way.
            CodeRun = "ACC0";
        }
        public ACC0_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "ACC0";
        }
        [DataMember(Code = (byte)ACC_ParameterCode.FullName, IsOptional = false)]
        public string FullName{get; set;}
        [DataMember(Code = (byte)ACC_ParameterCode.GoldCash, IsOptional = false)]
        public long GoldCash{get; set;}
        [DataMember(Code = (byte)ACC_ParameterCode.SilverCash, IsOptional = false)]
        public long SilverCash { get; set; }
        [DataMember(Code = (byte)ACC_ParameterCode.Email, IsOptional = false)]
        public string Email{get; set;}
        [DataMember(Code = (byte)ACC_ParameterCode.Phone, IsOptional = false)]
        public string Phone{get; set;}
        [DataMember(Code = (byte)ACC_ParameterCode.Level, IsOptional = false)]
        public Int32 Level { get; set; }   
    }
}
