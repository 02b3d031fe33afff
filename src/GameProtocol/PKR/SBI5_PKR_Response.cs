/*
 * Defines the SBI_PKR5 response, which carries table state: a single User, the Players, current
 * bets, pots, center cards, and who is master, dealer and current player. Five members at the end
 * are marked optional. User and Player each write a fixed sequence of fields with BinaryWriter,
 * cards as a 4-byte count followed by 4-byte ints, and Deserialize reads them back in the same
 * order. User carries Cash and Rank on top of Player's fields, so the two byte layouts differ and
 * cannot be read by each other's Deserialize.
 */
using System.Collections.Generic;
using System.IO;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
  public class SBI5_PKR_Response : ResponseBase
  {
    [DataMember(Code = (byte)PKR_ParameterCode.MinCashin)]
    public long MinCashin { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.TableState)]
    public int TableState { get; set; }

    [DataMember(Code = 41)]
    public User UserObj { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.Players)]
    public Player[] Players { get; set; }

    [DataMember(Code = 19)]
    public long[] CurrentBet { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.TablePot)]
    public long[] TablePot { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.CenterCards)]
    public int[] CenterCards { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.Master)]
    public string Master { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.Dealer)]
    public string Dealer { get; set; }

    [DataMember(Code = 11)]
    public string CurrentPlayer { get; set; }

    /// <summary>
    /// IsOptional marks this member and the four after it as ones the message may leave out, unlike
    /// every member above them.
    /// </summary>
    [DataMember(Code = (byte)PKR_ParameterCode.TimeRemain, IsOptional = true)]
    public int TimeRemain { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.History, IsOptional = true)]
    public int[] History { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.Jackpot, IsOptional = true)]
    public bool Jackpot { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.TotalPot, IsOptional = true)]
    public long TotalPot { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.PotRotate, IsOptional = true)]
    public float PotRotate { get; set; }

    public class User
    {
      public string Username { get; set; }
      public string DispName { get; set; }
      public bool PlayerState { get; set; }
      public int[] Cards { set; get; }
      public long Cash { get; set; }
      public long Cashin { get; set; }
      public long CashStraddle { get; set; }
      public int ActionId { get; set; }
      public string ActionName { get; set; }
      public string Rank { get; set; }
      public int Position { get; set; }

      /// <summary>
      /// Returns the constant byte 4; Player returns 5.
      /// </summary>
      public static byte GetByteRegister() { return 4; }
      /// <summary>
      /// Layout: Username, DispName and PlayerState, the card count and the cards, then Cash,
      /// Cashin and CashStraddle as longs, then ActionId, ActionName, Rank and Position. A null
      /// string or a null Cards array throws.
      /// </summary>
      public static byte[] Serialize(object obj)
      {
        User pl = (User)obj;
        using (MemoryStream ms = new MemoryStream())
        {
          using (BinaryWriter bw = new BinaryWriter(ms))
          {
            bw.Write(pl.Username);
            bw.Write(pl.DispName);
            bw.Write(pl.PlayerState);
            bw.Write(pl.Cards.Length);
            for (int i = 0; i < pl.Cards.Length; i++)
            {
              bw.Write(pl.Cards[i]);
            }
            bw.Write(pl.Cash);
            bw.Write(pl.Cashin);
            bw.Write(pl.CashStraddle);
            bw.Write(pl.ActionId);
            bw.Write(pl.ActionName);
            bw.Write(pl.Rank);
            bw.Write(pl.Position);
          }
          return ms.ToArray();
        }
      }
      /// <summary>
      /// Cash sits between the cards and Cashin, so if a User buffer were fed to
      /// Player.Deserialize, every value after the cards would be read from the wrong bytes.
      /// </summary>
      public static object Deserialize(byte[] bytes)
      {
        var p = new User();
        using (MemoryStream ms = new MemoryStream(bytes))
        {
          using (BinaryReader br = new BinaryReader(ms))
          {
            p.Username = br.ReadString();
            p.DispName = br.ReadString();
            p.PlayerState = br.ReadBoolean();
            int length = br.ReadInt32();
            p.Cards = new int[length];
            for (int i = 0; i < length; i++)
            {
              p.Cards[i] = br.ReadInt32();
            }
            p.Cash = br.ReadInt64();
            p.Cashin = br.ReadInt64();
            p.CashStraddle = br.ReadInt64();
            p.ActionId = br.ReadInt32();
            p.ActionName = br.ReadString();
            p.Rank = br.ReadString();
            p.Position = br.ReadInt32();
          }
        }
        return p;
      }
      public override string ToString()
      {
        return string.Format("[User: Username={0}, DispName={1}, PlayerState={2}, Cards={3}, Cash={4}, Cashin={5}, CashStraddle={6}, ActionId={7}, ActionName={8}, Rank={9}, Position={10}]", Username, DispName, PlayerState, Cards, Cash, Cashin, CashStraddle, ActionId, ActionName, Rank, Position);
      }
    }
    /// <summary>
    /// Player has the same fields as User minus Cash and Rank, and its byte layout drops those two
    /// fields at the same spots.
    /// </summary>
    public class Player
    {
      public string Username { get; set; }
      public string DispName { get; set; }
      public bool PlayerState { get; set; }
      public int[] Cards { set; get; }
      public long Cashin { get; set; }
      public long CashStraddle { get; set; }
      public int ActionId { get; set; }
      public string ActionName { get; set; }
      public int Position { get; set; }

      public static byte GetByteRegister() { return 5; }
      /// <summary>
      /// Example: Username "Al", DispName "Al", cards [1, 2] and ActionName "Bet" give 3 + 3 + 1 +
      /// 4 + 8 + 8 + 8 + 4 + 4 + 4 = 47 bytes.
      /// </summary>
      public static byte[] Serialize(object obj)
      {
        Player pl = (Player)obj;
        using (MemoryStream ms = new MemoryStream())
        {
          using (BinaryWriter bw = new BinaryWriter(ms))
          {
            bw.Write(pl.Username);
            bw.Write(pl.DispName);
            bw.Write(pl.PlayerState);
            bw.Write(pl.Cards.Length);
            for (int i = 0; i < pl.Cards.Length; i++)
            {
              bw.Write(pl.Cards[i]);
            }
            bw.Write(pl.Cashin);
            bw.Write(pl.CashStraddle);
            bw.Write(pl.ActionId);
            bw.Write(pl.ActionName);
            bw.Write(pl.Position);
          }
          return ms.ToArray();
        }
      }
      /// <summary>
      /// Mirrors Serialize. A negative card count or a truncated buffer throws.
      /// </summary>
      public static object Deserialize(byte[] bytes)
      {
        var p = new Player();
        using (MemoryStream ms = new MemoryStream(bytes))
        {
          using (BinaryReader br = new BinaryReader(ms))
          {
            p.Username = br.ReadString();
            p.DispName = br.ReadString();
            p.PlayerState = br.ReadBoolean();
            int length = br.ReadInt32();
            p.Cards = new int[length];
            for (int i = 0; i < length; i++)
            {
              p.Cards[i] = br.ReadInt32();
            }
            p.Cashin = br.ReadInt64();
            p.CashStraddle = br.ReadInt64();
            p.ActionId = br.ReadInt32();
            p.ActionName = br.ReadString();
            p.Position = br.ReadInt32();
          }
        }
        return p;
      }
      public override string ToString()
      {
        return string.Format("[Player: Username={0}, DispName={1}, PlayerState={2}, Cards={3}, Cashin={4}, CashStraddle={5}, ActionId={6}, ActionName={7}, Position={8}]", Username, DispName, PlayerState, Cards, Cashin, CashStraddle, ActionId, ActionName, Position);
      }
    }

    /// <summary>
    /// Both constructors set CodeRun to SBI_PKR5; the dictionary constructor sets it after base has
    /// taken the data.
    /// </summary>
    public SBI5_PKR_Response() { CodeRun = "SBI_PKR5"; }
    public SBI5_PKR_Response(Dictionary<byte, object> data) : base(data) { CodeRun = "SBI_PKR5"; }
  }
}
