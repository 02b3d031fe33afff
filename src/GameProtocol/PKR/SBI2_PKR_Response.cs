/*
 * Defines the SBI_PKR2 response, which holds table settings as plain data members: cash type,
 * blinds, MinCashin, MaxCashin, tip and slot count. A nested Time record holds seven int values
 * and serializes to a fixed-size block.
 */
using System.Collections.Generic;
using System.IO;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PKR
{
  public class SBI2_PKR_Response : ResponseBase
  {
    [DataMember(Code = (byte)PKR_ParameterCode.CashType)]
    public int CashType { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.SmallBlind)]
    public long SmallBlind { get; set; }

    [DataMember(Code = 34)]
    public long Blind { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.MinCashin)]
    public long MinCashin { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.MaxCashin)]
    public long MaxCashin { get; set; }

    /// <summary>
    /// Times is declared before Tip even though its code, 38, is higher. Members are matched by
    /// code, not by the order they are declared in.
    /// </summary>
    [DataMember(Code = (byte)PKR_ParameterCode.Times)]
    public Time Times { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.Tip)]
    public long Tip { get; set; }

    [DataMember(Code = (byte)PKR_ParameterCode.SlotCount)]
    public int SlotCount { get; set; }

    public class Time
    {
      public int Straddle { get; set; }
      public int Turn { get; set; }
      public int Deal { get; set; }
      public int AnimFinishRound { get; set; }
      public int PhaseEnd { get; set; }
      public int PhaseSummary { get; set; }
      public int Free { get; set; }

      /// <summary>
      /// Returns the constant byte 6, distinct from the constants of the PKR records.
      /// </summary>
      public static byte GetByteRegister() { return 6; }
      /// <summary>
      /// Always writes exactly seven 4-byte ints, 28 bytes whatever the values, in the order
      /// Straddle, Turn, Deal, AnimFinishRound, PhaseEnd, PhaseSummary, Free.
      /// </summary>
      public static byte[] Serialize(object obj)
      {
        var time = (Time)obj;
        using (var ms = new MemoryStream())
        {
          using (var bw = new BinaryWriter(ms))
          {
            bw.Write(time.Straddle);
            bw.Write(time.Turn);
            bw.Write(time.Deal);
            bw.Write(time.AnimFinishRound);
            bw.Write(time.PhaseEnd);
            bw.Write(time.PhaseSummary);
            bw.Write(time.Free);
          }
          return ms.ToArray();
        }
      }
      /// <summary>
      /// Needs at least 28 bytes or it throws EndOfStreamException, and bytes past the 28th are
      /// ignored. Since every field is an int, reordering either side swaps values silently instead
      /// of failing.
      /// </summary>
      public static object Deserialize(byte[] bytes)
      {
        var ret = new Time();
        using (var ms = new MemoryStream(bytes))
        {
          using (BinaryReader br = new BinaryReader(ms))
          {
            ret.Straddle = br.ReadInt32();
            ret.Turn = br.ReadInt32();
            ret.Deal = br.ReadInt32();
            ret.AnimFinishRound = br.ReadInt32();
            ret.PhaseEnd = br.ReadInt32();
            ret.PhaseSummary = br.ReadInt32();
            ret.Free = br.ReadInt32();
          }
        }
        return ret;
      }
      public override string ToString()
      {
        return string.Format("[Time: Straddle={0}, Turn={1}, Deal={2}, AnimFinishRound={3}, PhaseEnd={4}, PhaseSummary={5}, Free={6}]", Straddle, Turn, Deal, AnimFinishRound, PhaseEnd, PhaseSummary, Free);
      }
    }

    /// <summary>
    /// Both constructors set CodeRun to SBI_PKR2, a string that does not match the class name
    /// SBI2_PKR_Response.
    /// </summary>
    public SBI2_PKR_Response() { CodeRun = "SBI_PKR2"; }
    public SBI2_PKR_Response(Dictionary<byte, object> data) : base(data) { CodeRun = "SBI_PKR2"; }
  }
}
