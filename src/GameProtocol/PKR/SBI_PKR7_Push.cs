/*
 * Declares the SBI_PKR7 push with the same nine members and codes as SBI_PKR6_Push. Code 11 means
 * TableId here, while SBI5_PKR_Response uses 11 for CurrentPlayer, so a code only has meaning
 * within one message type.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
  public class SBI_PKR7_Push : MessageBase
  {
    [DataMember(Code = 11)]
    public string TableId { get; set; }
    [DataMember(Code = 26)]
    public string Username { get; set; }
    [DataMember(Code = 52)]
    public string Dealer { get; set; }
    [DataMember(Code = 36)]
    public string NextPlayer { get; set; }
    [DataMember(Code = 54)]
    public bool EndRound { get; set; }
    [DataMember(Code = 28)]
    public int Reason { get; set; }
    [DataMember(Code = 29)]
    public string Msg { get; set; }
    [DataMember(Code = 56)]
    public long CashGold { get; set; }
    [DataMember(Code = 57)]
    public long CashSilver { get; set; }

    public SBI_PKR7_Push() { CodeRun = "SBI_PKR7"; }
    public SBI_PKR7_Push(Dictionary<byte, object> dict) : base(dict) { CodeRun = "SBI_PKR7"; }
  }
}
