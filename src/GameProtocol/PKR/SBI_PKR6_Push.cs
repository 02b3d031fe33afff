/*
 * Declares the SBI_PKR6 push, which carries table, user, dealer, next player, an end-of-round
 * flag, reason, message and two cash amounts as plain data members. Its members and codes are
 * identical to SBI_PKR7_Push, and only CodeRun differs.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
  public class SBI_PKR6_Push : MessageBase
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

    public SBI_PKR6_Push() { CodeRun = "SBI_PKR6"; }
    public SBI_PKR6_Push(Dictionary<byte, object> dict) : base(dict) { CodeRun = "SBI_PKR6"; }
  }
}
