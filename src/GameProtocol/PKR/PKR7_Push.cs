/*
 * Defines the PKR7 push message, whose player, layer, pot and history arrays sit under data-member
 * codes, along with nested records that turn themselves into bytes with BinaryWriter and back with
 * BinaryReader. Player writes a name and a count-prefixed card list. Layer writes a count of
 * WPlayer blobs, each preceded by its byte length, then a count-prefixed long array and three
 * scalars. WPlayer adds three longs after its cards. The stream carries no field names, so
 * Deserialize must read fields in exactly the order Serialize wrote them, and a field added to one
 * side must go in at the same spot on the other.
 */
using System.Text;
using System.Collections.Generic;
using System.IO;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
  /// <summary>
  /// Each property's DataMember Code is the byte key that holds it in the dictionary form of the
  /// message.
  /// </summary>
  public class PKR7_Push : MessageBase
  {
    [DataMember(Code = (byte)PKR_ParameterCode.Players)]
    public Player[] Players { get; set; }
    [DataMember(Code = (byte)PKR_ParameterCode.Layers)]
    public Layer[] Layers { get; set; }
    [DataMember(Code = (byte)PKR_ParameterCode.CenterCash)]
    public long[] CenterCash { get; set; }
    [DataMember(Code = (byte)PKR_ParameterCode.History)]
    public int[] History { get; set; }

    public PKR7_Push() { CodeRun = "PKR7"; }
    /// <summary>
    /// The base constructor receives the dictionary first, and only then does the body set CodeRun,
    /// so both constructors end with CodeRun equal to PKR7.
    /// </summary>
    public PKR7_Push(Dictionary<byte, object> dict) : base(dict) { CodeRun = "PKR7"; }

    public class Player
    {
      public string PlayerName { get; set; }
      public int[] HandCards { get; set; }

      /// <summary>
      /// Returns the constant byte 7, which differs from the constants the other records in these
      /// files return (8, 6, 4 and 5).
      /// </summary>
      public static byte GetByteRegister() { return 7; }
      /// <summary>
      /// The method takes object and casts it, so any other type throws InvalidCastException, and a
      /// null PlayerName or HandCards also throws. Example: the name "Al" with cards [12, 40] gives
      /// 1 length byte + 2 UTF-8 bytes + a 4-byte count + two 4-byte ints = 15 bytes.
      /// </summary>
      public static byte[] Serialize(object obj)
      {
        Player player = (Player)obj;
        using (MemoryStream ms = new MemoryStream())
        {
          using (BinaryWriter bw = new BinaryWriter(ms))
          {
            bw.Write(player.PlayerName);
            bw.Write(player.HandCards.Length);
            foreach (int card in player.HandCards) { bw.Write(card); }
          }
          // ToArray runs after the writer's using block has closed. Disposing the writer flushes
          // it and closes the MemoryStream, and a closed MemoryStream still returns its contents
          // from ToArray.
          return ms.ToArray();
        }
      }
      /// <summary>
      /// Reads the layout that Serialize writes. A buffer that ends early throws
      /// EndOfStreamException, and a negative count makes the array allocation throw.
      /// </summary>
      public static object Deserialize(byte[] bytes)
      {
        var ret = new Player();
        using (MemoryStream ms = new MemoryStream(bytes))
        {
          using (BinaryReader br = new BinaryReader(ms))
          {
            ret.PlayerName = br.ReadString();
            int count = br.ReadInt32();
            ret.HandCards = new int[count];
            for (int i = 0; i < count; ++i)
            {
              ret.HandCards[i] = br.ReadInt32();
            }
          }
        }
        return ret;
      }
      /// <summary>
      /// Each card is followed by ", " and the last two characters are removed when there is at
      /// least one card, so [3, 9] yields "3, 9" and an empty array leaves "[]".
      /// </summary>
      public override string ToString()
      {
        StringBuilder sb = new StringBuilder("{");
        sb.Append("\"uname\": \"").Append(PlayerName + "\", ");
        sb.Append("\"handcard\": [");
        foreach (int c in HandCards)
        {
          sb.Append(c).Append(", ");
        }
        if (HandCards.Length > 0)
          sb.Remove(sb.Length - 2, 2);

        sb.Append("]}");
        return sb.ToString();
      }
    }
    public class Layer
    {
      public Layer.WPlayer[] WPlayers { get; set; }
      public long[] CenterCash { get; set; }
      public int CardRankId { get; set; }
      public string CardRank { get; set; }
      public int LayerKind { get; set; }

      /// <summary>
      /// Returns the constant byte 8, distinct from the Player record's 7.
      /// </summary>
      public static byte GetByteRegister() { return 8; }
      /// <summary>
      /// Each WPlayer is serialized on its own and written as a 4-byte length followed by its
      /// bytes, so Deserialize can cut out exactly that many bytes per winner. The pot amounts
      /// follow as 8-byte longs after a 4-byte count. A null WPlayers, CenterCash or CardRank
      /// throws.
      /// </summary>
      public static byte[] Serialize(object obj)
      {
        Layer objct = (Layer)obj;
        using (MemoryStream ms = new MemoryStream())
        {
          using (BinaryWriter bw = new BinaryWriter(ms))
          {
            bw.Write(objct.WPlayers.Length);
            for (int i = 0; i < objct.WPlayers.Length; i++)
            {
              // Example: a WPlayer named "Al" holding five cards is 3 + 4 + 20 + 24 = 51 bytes, so
              // this writes the int 51 and then those 51 bytes.
              var arrBytes = Layer.WPlayer.Serialize(objct.WPlayers[i]);
              bw.Write(arrBytes.Length);
              bw.Write(arrBytes);
            }
            bw.Write(objct.CenterCash.Length);
            for (int i = 0; i < objct.CenterCash.Length; i++)
            {
              bw.Write(objct.CenterCash[i]);
            }
            bw.Write(objct.CardRankId);
            bw.Write(objct.CardRank);
            bw.Write(objct.LayerKind);
          }
          return ms.ToArray();
        }
      }
      /// <summary>
      /// Mirrors Serialize step for step: the winner count, then a length and blob for each winner,
      /// then the pot count and longs, then CardRankId, CardRank and LayerKind.
      /// </summary>
      public static object Deserialize(byte[] bytes)
      {
        var ret = new Layer();
        using (MemoryStream ms = new MemoryStream(bytes))
        {
          using (BinaryReader br = new BinaryReader(ms))
          {
            int lenPL = br.ReadInt32();
            ret.WPlayers = new Layer.WPlayer[lenPL];
            for (int i = 0; i < lenPL; i++)
            {
              int lenBytes = br.ReadInt32();
              // When fewer than lenBytes bytes remain, ReadBytes returns a shorter array instead
              // of throwing.
              byte[] arrBytesTemp = br.ReadBytes(lenBytes);
              ret.WPlayers[i] = (Layer.WPlayer)Layer.WPlayer.Deserialize(arrBytesTemp);
            }
            int lenCash = br.ReadInt32();
            ret.CenterCash = new long[lenCash];
            for (int i = 0; i < lenCash; i++)
            {
              ret.CenterCash[i] = br.ReadInt64();
            }
            ret.CardRankId = br.ReadInt32();
            ret.CardRank = br.ReadString();
            ret.LayerKind = br.ReadInt32();
          }
        }
        return ret;
      }
      /// <summary>
      /// Nests each WPlayer's own ToString output inside the wplayers list, then trims the trailing
      /// separator from the pot amounts the same way Player.ToString does.
      /// </summary>
      public override string ToString()
      {
        StringBuilder sb = new StringBuilder("{");
        sb.Append("\"wplayers\": [");
        for (int i = 0; i < WPlayers.Length; i++)
        {
          sb.Append(WPlayers[i].ToString()).Append(", ");
        }
        if (WPlayers.Length > 0)
          sb.Remove(sb.Length - 2, 2);
        sb.Append("], ");
        sb.Append("\"center_cash\": [");
        foreach (long c in CenterCash)
        {
          sb.Append(c).Append(", ");
        }
        if (CenterCash.Length > 0)
          sb.Remove(sb.Length - 2, 2);

        sb.Append("], ");
        sb.Append("\"card_rank\": \"" + this.CardRank + "\", ");
        sb.Append("\"layer_kind\": " + this.LayerKind + "}");
        return sb.ToString();
      }

      /// <summary>
      /// WPlayer is the winner entry of a Layer. It has no GetByteRegister, and within Layer it
      /// travels as a length-prefixed blob.
      /// </summary>
      public class WPlayer
      {
        public string PlayerName { get; set; }
        public int[] WinCards { get; set; }
        public long WinCash { get; set; }
        public long Cash { get; set; }
        public long Cashin { get; set; }

        /// <summary>
        /// Layout: the name, a 4-byte card count and the 4-byte cards, then WinCash, Cash and
        /// Cashin as 8-byte longs in that order.
        /// </summary>
        public static byte[] Serialize(object obj)
        {
          WPlayer player = (WPlayer)obj;
          using (MemoryStream ms = new MemoryStream())
          {
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
              bw.Write(player.PlayerName);
              bw.Write(player.WinCards.Length);
              foreach (int card in player.WinCards) { bw.Write(card); }
              bw.Write(player.WinCash);
              bw.Write(player.Cash);
              bw.Write(player.Cashin);
            }
            return ms.ToArray();
          }
        }
        /// <summary>
        /// Reads the same order back. Because Layer hands this method exactly one blob, a short
        /// blob ends in EndOfStreamException here.
        /// </summary>
        public static object Deserialize(byte[] bytes)
        {
          var ret = new WPlayer();
          using (MemoryStream ms = new MemoryStream(bytes))
          {
            using (BinaryReader br = new BinaryReader(ms))
            {
              ret.PlayerName = br.ReadString();
              int count = br.ReadInt32();
              ret.WinCards = new int[count];
              for (int i = 0; i < count; ++i)
              {
                ret.WinCards[i] = br.ReadInt32();
              }
              ret.WinCash = br.ReadInt64();
              ret.Cash = br.ReadInt64();
              ret.Cashin = br.ReadInt64();
            }
          }
          return ret;
        }
        /// <summary>
        /// WinCards is trimmed of its trailing separator as in Player.ToString, and the three
        /// amounts follow unquoted.
        /// </summary>
        public override string ToString()
        {
          StringBuilder sb = new StringBuilder("{");
          sb.Append("\"uname\": \"").Append(PlayerName + "\", ");
          sb.Append("\"wincard\": [");
          foreach (int c in WinCards)
          {
            sb.Append(c).Append(", ");
          }
          if (WinCards.Length > 0)
            sb.Remove(sb.Length - 2, 2);

          sb.Append("], ");
          sb.Append("\"wcash\": " + WinCash + ", ");
          sb.Append("\"cash\": " + Cash + ", ");
          sb.Append("\"cashin\": " + Cashin + "}");
          return sb.ToString();
        }
      }
    }
  }
}
