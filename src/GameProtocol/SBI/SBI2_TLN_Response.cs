/*
 * Response model with a required cash type and optional timing, blind, slot-count and show-card
 * fields, with CodeRun "SBI2". Its nested Time record is a fixed-size block of six int values.
 * Serialize writes them and Deserialize reads them back in the same order.
 */
using System.Collections.Generic;
using System.IO;
using GameProtocol;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;


namespace GameProtocol.SBI
{
	public class SBI2_TLN_Response : ResponseBase
	{
		public SBI2_TLN_Response()
		{
			this.CodeRun = "SBI2";
		}

		public SBI2_TLN_Response(Dictionary<byte, object> data):base(data)
		{
			this.CodeRun = "SBI2";
		}
		
		[DataMember(Code = (byte)ParameterCode.CashType, IsOptional = false)]
		public int CashType {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Times, IsOptional = true)]
		public Time Times {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.Blind, IsOptional = true)]
		public long Blind {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.SlotCount, IsOptional = true)]
		public int SlotCount {get;set;}
		
		[DataMember(Code = (byte)ParameterCode.ShowPlayCard, IsOptional = true)]
		public bool ShowPlayCard {get;set;}



		public class Time
		{
			public Time() {}

			public int Turn { get; set; }

			public int Deal { get; set; }

			public int PhaseShowHand { get; set; }

			public int PhaseShowResult { get; set; }

			public int PhaseSummary { get; set; }

			public int Free { get; set; }

			/// <summary>
			/// Returns the constant 90. Every other nested record in these models returns a
			/// different value.
			/// </summary>
			public static byte GetByteRegister() {
			    return 90;
			}
			/// <summary>
			/// Writes six 4-byte little-endian ints, so the result is always 24 bytes; Turn=15
			/// starts with 0F 00 00 00. obj must be a Time, or the cast throws
			/// InvalidCastException.
			/// </summary>
			public static byte[] Serialize(object obj) {
			    Time item = (Time)obj;
			    using (MemoryStream m = new MemoryStream()) {
			        using (BinaryWriter writer = new BinaryWriter(m))
			        {
			        	 writer.Write(item.Turn); 
			        	 writer.Write(item.Deal); 
			        	 writer.Write(item.PhaseShowHand); 
			        	 writer.Write(item.PhaseShowResult); 
			        	 writer.Write(item.PhaseSummary); 
			        	 writer.Write(item.Free); 
			        }
			        // This runs after the writer's using block has flushed and closed m.
			        // MemoryStream.ToArray still returns the contents of a closed stream.
			        return m.ToArray();
			    }
			}
			/// <summary>
			/// Field order must match Serialize exactly. Input shorter than 24 bytes throws
			/// EndOfStreamException, and any extra trailing bytes are left unread.
			/// </summary>
			public static object Deserialize(byte[] bytes) {
			    Time item = new Time();
			    using (MemoryStream m = new MemoryStream(bytes, false)) {
			        using (BinaryReader reader = new BinaryReader(m))
			        {
			        	 item.Turn = reader.ReadInt32(); 
			        	 item.Deal = reader.ReadInt32(); 
			        	 item.PhaseShowHand = reader.ReadInt32(); 
			        	 item.PhaseShowResult = reader.ReadInt32(); 
			        	 item.PhaseSummary = reader.ReadInt32(); 
			        	 item.Free = reader.ReadInt32(); 
			        } 
			    }
			    return item;
			}
			
			 public override string ToString() 
			{ 
			return string.Format("[Time: Turn={0}, Deal={1}, PhaseShowHand={2}, PhaseShowResult={3}, PhaseSummary={4}, Free={5}]", 
				Turn, Deal, PhaseShowHand, PhaseShowResult, PhaseSummary, Free); 
			}
		}
	}
}
