/*
 * Defines the PKR7 response, whose Players array sits under data-member code 16. Its Player record
 * writes a name, two flags, a bet and a position to bytes in a fixed order and reads them back in
 * that same order.
 */
using System.Text;
using System.Collections.Generic;
using System.IO;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
  public class PKR7_Response : ResponseBase
  {
    [DataMember(Code = (byte)PKR_ParameterCode.Players)]
    public Player[] Players { get; set; }

    public PKR7_Response() { CodeRun = "PKR7"; }
    public PKR7_Response(Dictionary<byte, object> data) : base(data) { CodeRun = "PKR7"; }

    public class Player
    {
      public string Username { get; set; }
      public bool PlayerState { get; set; }
      public bool IsMaster { get; set; }
      public long CashBet { get; set; }
      public int ServerPos { get; set; }

      /// <summary>
      /// Layout: a length-prefixed UTF-8 name, one byte per bool, an 8-byte CashBet and a 4-byte
      /// ServerPos. For the name "Al" that makes 3 + 1 + 1 + 8 + 4 = 17 bytes, and a null Username
      /// throws.
      /// </summary>
      public static byte[] Serialize(object obj)
      {
        Player player = (Player)obj;
        using (MemoryStream ms = new MemoryStream())
        {
          using (BinaryWriter bw = new BinaryWriter(ms))
          {
            bw.Write(player.Username);
            bw.Write(player.PlayerState);
            bw.Write(player.IsMaster);
            bw.Write(player.CashBet);
            bw.Write(player.ServerPos);
          }
          return ms.ToArray();
        }
      }
      /// <summary>
      /// Reads the fields in the order Serialize wrote them; a buffer shorter than the layout
      /// throws EndOfStreamException.
      /// </summary>
      public static object Deserialize(byte[] bytes)
      {
        var ret = new Player();
        using (MemoryStream ms = new MemoryStream(bytes))
        {
          using (BinaryReader br = new BinaryReader(ms))
          {
            ret.Username = br.ReadString();
            ret.PlayerState = br.ReadBoolean();
            ret.IsMaster = br.ReadBoolean();
            ret.CashBet = br.ReadInt64();
            ret.ServerPos = br.ReadInt32();
          }
        }
        return ret;
      }
      /// <summary>
      /// CashBet is written inside quotes, while the bools (appended as True or False) and
      /// ServerPos are left unquoted.
      /// </summary>
      public override string ToString()
      {
        StringBuilder sb = new StringBuilder("{");
        sb.Append("\"uname\": \"").Append(Username + "\", ");
        sb.Append("\"PlayerState\": ").Append(PlayerState + ", ");
        sb.Append("\"IsMaster\": ").Append(IsMaster + ", ");
        sb.Append("\"CashBet\": \"").Append(CashBet + "\", ");
        sb.Append("\"ServerPos\": ").Append(ServerPos + "}");
        return sb.ToString();
      }
    }
  }
}
