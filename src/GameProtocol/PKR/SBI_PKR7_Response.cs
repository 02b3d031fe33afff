/*
 * Declares the SBI_PKR7 response, which carries table, user, reason, message and a cash amount. It
 * reuses the push's codes for the first four members but puts Cash under code 24.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
  public class SBI_PKR7_Response : ResponseBase
  {
    [DataMember(Code = 11)]
    public string TableId { get; set; }
    [DataMember(Code = 26)]
    public string Username { get; set; }
    [DataMember(Code = 28)]
    public int Reason { get; set; }
    [DataMember(Code = 29)]
    public string Msg { get; set; }
    [DataMember(Code = 24)]
    public long Cash { get; set; }

    public SBI_PKR7_Response() { CodeRun = "SBI_PKR7"; }
    public SBI_PKR7_Response(Dictionary<byte, object> data) : base(data) { CodeRun = "SBI_PKR7"; }
  }
}
