/*
 * Declares the PKR8 push, whose players sit under code 16 and use the PKR7_Push.Player record, so
 * their bytes match PKR7's player layout.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
  public class PKR8_Push : MessageBase
  {
    [DataMember(Code = (byte)PKR_ParameterCode.Players)]
    public PKR7_Push.Player[] Players { get; set; }

    public PKR8_Push() { CodeRun = "PKR8"; }
    public PKR8_Push(Dictionary<byte, object> dict) : base(dict) { CodeRun = "PKR8"; }
  }
}
