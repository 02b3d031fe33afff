/*
 * Declares the SBI_PKR6 response, which adds no data members of its own and sets only CodeRun.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
  public class SBI_PKR6_Response : ResponseBase
  {
    public SBI_PKR6_Response() { CodeRun = "SBI_PKR6"; }
    public SBI_PKR6_Response(Dictionary<byte, object> data) : base(data) { CodeRun = "SBI_PKR6"; }
  }
}
