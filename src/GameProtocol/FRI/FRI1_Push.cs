/*
 * Push for code "FRI1" that carries two required strings, Uname and Fullname, keyed by
 * FRI_ParameterCode values. Both constructors fix CodeRun, and the dictionary one does so after
 * the base class has processed the incoming parameters.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.FRI
{
    public class FRI1_Push : MessageBase
    {
        public FRI1_Push()
        {
            CodeRun = "FRI1";
        }

        public FRI1_Push(Dictionary<Byte, Object> dict)
            : base(dict)
        {
            CodeRun = "FRI1";
        }

        [DataMember(Code = (byte)FRI_ParameterCode.Uname, IsOptional = false)]
        public string Uname { get; set; }
        [DataMember(Code = (byte)FRI_ParameterCode.Fullname, IsOptional = false)]
        public string Fullname { get; set; }

    }
}
