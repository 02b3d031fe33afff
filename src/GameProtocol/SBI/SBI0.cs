/*
 * Defines the SBI-coded request, response and push messages, plus the data types they carry.
 * Message properties are bound to parameter codes through DataMember attributes, using either
 * named ParameterCode values or literal bytes, and IsOptional marks the ones that may be absent.
 * Responses and pushes set CodeRun in both constructors, while requests set it only in the
 * parameterless one. BlindLevel, Table, Time, User and Player each pair a static Serialize with a
 * Deserialize that handles the same fields in the same order. Arrays inside them travel as an
 * Int32 count followed by their elements.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using Photon.SocketServer;
using GameProtocol.Protocol;
using GameProtocol;
using System.IO;
using GameProtocol.SBI;

namespace GameProtocol.SBI
{
	/// <summary>
	/// Request with a single required GameId. The protocol constructor only passes the protocol and
	/// OperationRequest to RequestBase and leaves CodeRun unset there; only the parameterless
	/// constructor sets SBI0.
	/// </summary>
	public class SBI0_Request : RequestBase
    {
        public SBI0_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {
        }
        public SBI0_Request()
        {
            CodeRun = "SBI0";
        }

        [DataMember(Code = (byte)ParameterCode.GameId, IsOptional = false)]
        public string GameId {get; set;}
    }
	/// <summary>
	/// Blind level entry returned in SBI0_Response.BindLevels. Its BlindsCreateTable is the only
	/// array here, so it is the only member that needs a length prefix.
	/// </summary>
	public class BlindLevel
    {
         public BlindLevel(){
		}
         public Int32 Level {get; set;}
         public String Name {get; set;}
         public Int32 Count {get; set;}
         public Int32 LevelType {get; set;}
         public long[] BlindsCreateTable {get; set;}

		/// <summary>
		/// The data types in this file return five distinct constants from GetByteRegister: 98
		/// here, then 116, 105, 117 and 112.
		/// </summary>
		public static byte GetByteRegister() {
			return 98;
		}

		/// <summary>
		/// Casts obj to BlindLevel, so another type throws InvalidCastException. A null Name makes
		/// Write throw, and a null BlindsCreateTable fails when its Length is read, so neither may
		/// be null when serializing.
		/// </summary>
		public static byte[] Serialize(object obj) {
			BlindLevel customType = (BlindLevel)obj;
			using (MemoryStream m = new MemoryStream()) 
			using (BinaryWriter writer = new BinaryWriter(m)) {
				    writer.Write(customType.Level);
				    writer.Write(customType.Name);
				    writer.Write(customType.Count);
				    writer.Write(customType.LevelType);
				    // The count is written before the elements so that Deserialize can size its
				    // array. For BlindsCreateTable {100, 200}, the tail is the Int32 2 followed by
				    // two 8-byte longs, 20 bytes in all.
				    int lenBlindsCreateTable = customType.BlindsCreateTable.Length;
				    writer.Write(lenBlindsCreateTable);
				    for (int i = 0; i < lenBlindsCreateTable; i++) {
				        writer.Write(customType.BlindsCreateTable[i]);
				    }
				return m.ToArray();
			}
		}

		/// <summary>
		/// Must read in exactly the order Serialize writes; swapping two reads on one side shifts
		/// every later field. A truncated buffer throws EndOfStreamException.
		/// </summary>
		public static object Deserialize(byte[] bytes) {
			BlindLevel customType = new BlindLevel();
			using (MemoryStream m = new MemoryStream(bytes)) 
			using (BinaryReader reader = new BinaryReader(m)) {
				customType.Level=reader.ReadInt32();
				customType.Name=reader.ReadString();
				customType.Count=reader.ReadInt32();
				customType.LevelType=reader.ReadInt32();
				// The prefix read here sizes the new array. A count of 0 therefore yields an
				// empty, non-null array rather than null.
				int lenBlindsCreateTable = reader.ReadInt32();
				customType.BlindsCreateTable = new long[lenBlindsCreateTable];
				for (int i = 0; i < lenBlindsCreateTable; i++) {
				    customType.BlindsCreateTable[i]=reader.ReadInt64();
				}
			}
			return customType;
		}

		/// <summary>
		/// Reports only the four scalar fields; the BlindsCreateTable contents do not appear.
		/// </summary>
		public override string ToString ()
		{
			return string.Format ("[BlindLevel: Level={0}, Name={1}, Count={2}, LevelType={3}]", Level, Name, Count, LevelType);
		}
	}
	/// <summary>
	/// Returns the blind levels under literal code 22. The array uses the namespace-level
	/// BlindLevel, which has its own Serialize and Deserialize.
	/// </summary>
	public class SBI0_Response : ResponseBase
    {
        public SBI0_Response()
        {
            CodeRun = "SBI0";
        }
		public SBI0_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "SBI0";
		}
        [DataMember(Code = (byte)22, IsOptional = false)]
        public BlindLevel[] BindLevels {get; set;}
    }
	/// <summary>
	/// Inside this class the name BlindLevel resolves to the nested type below, not to the
	/// namespace-level one. The BindLevels array is bound by name through CustomMember instead of a
	/// DataMember code.
	/// </summary>
	public class SBI0_V2_Response : ResponseBase
    {
		/// <summary>
		/// Repeats the outer BlindLevel fields and adds Host, Port and ServerName. It defines no
		/// Serialize, Deserialize or GetByteRegister of its own.
		/// </summary>
		public class BlindLevel{
			public BlindLevel(){
			}
			public Int32 Level {get; set;}
			public String Name {get; set;}
			public Int32 Count {get; set;}
			public Int32 LevelType {get; set;}
			public long[] BlindsCreateTable {get; set;}
			public String Host {get; set;}
			public int Port {get; set;}
			public String ServerName {get; set;}
		}
		// Version 2 - Response contains remote server info.
       
        public SBI0_V2_Response()
        {
            CodeRun = "SBI0.V2";
        }
		public SBI0_V2_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "SBI0.V2";
		}
        [CustomMember(Name = "BindLevels")]
        public BlindLevel[] BindLevels {get; set;}

    }
	/// <summary>
	/// Push with a required wait time under code 37 and a required message under code 29.
	/// </summary>
	public class SBI10_Push : PushBase
    {

        public SBI10_Push()
        {
            CodeRun = "SBI10";
        }
		public SBI10_Push(Dictionary<byte, object> dict) : base(dict) {
			CodeRun = "SBI10";
		}

        [DataMember(Code = (byte)37, IsOptional = false)]
        public int TimeWait {get; set;}

        [DataMember(Code = (byte)29, IsOptional = false)]
        public string Message {get; set;}

    }
	/// <summary>
	/// Carries a single required Lock flag under literal code 33. SBI5_Response binds its IsLock to
	/// the same code.
	/// </summary>
	public class SBI12_Response : ResponseBase
    {
        public SBI12_Response()
        {
            CodeRun = "SBI12";
        }
		public SBI12_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "SBI12";
		}
        [DataMember(Code = (byte)33, IsOptional = false)]
        public bool Lock {get; set;}
    }
	/// <summary>
	/// Unlike the other pushes here, derives from MessageBase rather than PushBase. It carries
	/// Username plus the same four amounts, under the same parameter codes, as SBI13_Response.
	/// </summary>
	public class SBI13_Push : MessageBase
    {
        public SBI13_Push()
        {
            CodeRun = "SBI13";
        }
		public SBI13_Push(Dictionary<byte, object> dict) : base(dict) {
			CodeRun = "SBI13";
		}

        [DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
        public string Username {get; set;}

        [DataMember(Code = (byte)ParameterCode.Tip, IsOptional = false)]
        public long Tip {get; set;}

        [DataMember(Code = (byte)ParameterCode.Cashin, IsOptional = false)]
        public long CashIn {get; set;}

        [DataMember(Code = (byte)ParameterCode.CashGold, IsOptional = false)]
        public long CashGold {get; set;}

        [DataMember(Code = (byte)ParameterCode.CashSilver, IsOptional = false)]
        public long CashSilver {get; set;}

    }
	/// <summary>
	/// Response with four required long amounts. Both constructors set CodeRun to SBI13.
	/// </summary>
	public class SBI13_Response : ResponseBase
    {
        public SBI13_Response()
        {
            CodeRun = "SBI13";
        }

        [DataMember(Code = (byte)ParameterCode.Tip, IsOptional = false)]
        public long Tip {get; set;}

        [DataMember(Code = (byte)ParameterCode.Cashin, IsOptional = false)]
        public long CashIn {get; set;}

        [DataMember(Code = (byte)ParameterCode.CashGold, IsOptional = false)]
        public long CashGold {get; set;}

        [DataMember(Code = (byte)ParameterCode.CashSilver, IsOptional = false)]
        public long CashSilver {get; set;}


		public SBI13_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "SBI13";
		}
    }
	/// <summary>
	/// Table entry listed in SBI1_Response.Tables. TablePassword is included in the serialized
	/// bytes along with the other fields.
	/// </summary>
	public class Table
    {
         public Table(){
		}
         public String TableId {get; set;}
         public Int32 State {get; set;}
         public long Cashin {get; set;}
         public long Blind {get; set;}
         public Int32 Jslot {get; set;}
         public Int32 Mslot {get; set;}
         public bool IsLock {get; set;}
         public String TableName {get; set;}
         public String TablePassword {get; set;}

		public static byte GetByteRegister() {
			return 116;
		}

		/// <summary>
		/// Fixed-size fields come to 29 bytes: Int32 State 4, two longs 16, two Int32 slots 8, and
		/// IsLock 1, since BinaryWriter writes a bool as one byte. The three length-prefixed
		/// strings TableId, TableName and TablePassword are added to that.
		/// </summary>
		public static byte[] Serialize(object obj) {
			Table customType = (Table)obj;
			using (MemoryStream m = new MemoryStream()) 
			using (BinaryWriter writer = new BinaryWriter(m)) {
				    writer.Write(customType.TableId);
				    writer.Write(customType.State);
				    writer.Write(customType.Cashin);
				    writer.Write(customType.Blind);
				    writer.Write(customType.Jslot);
				    writer.Write(customType.Mslot);
				    writer.Write(customType.IsLock);
				    writer.Write(customType.TableName);
				    writer.Write(customType.TablePassword);
				return m.ToArray();
			}
		}

		/// <summary>
		/// Mirrors Serialize field by field. Any field added to Table must be added to both methods
		/// at the same position.
		/// </summary>
		public static object Deserialize(byte[] bytes) {
			Table customType = new Table();
			using (MemoryStream m = new MemoryStream(bytes)) 
			using (BinaryReader reader = new BinaryReader(m)) {
				customType.TableId=reader.ReadString();
				customType.State=reader.ReadInt32();
				customType.Cashin=reader.ReadInt64();
				customType.Blind=reader.ReadInt64();
				customType.Jslot=reader.ReadInt32();
				customType.Mslot=reader.ReadInt32();
				customType.IsLock=reader.ReadBoolean();
				customType.TableName=reader.ReadString();
				customType.TablePassword = reader.ReadString();
			}
			return customType;
		}
	}
	/// <summary>
	/// Required level, level type and Table array, each under a named parameter code.
	/// </summary>
	public class SBI1_Response : ResponseBase
    {
        public SBI1_Response()
        {
            CodeRun = "SBI1";
        }

        [DataMember(Code = (byte)ParameterCode.Level, IsOptional = false)]
        public int Level {get; set;}

        [DataMember(Code = (byte)ParameterCode.Tables, IsOptional = false)]
        public Table[] Tables {get; set;}

        [DataMember(Code = (byte)ParameterCode.LevelType, IsOptional = false)]
        public int LevelType {get; set;}

		public SBI1_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "SBI1";
		}
    }
	/// <summary>
	/// Carries one required Url string.
	/// </summary>
	public class SBI20_Response : ResponseBase
    {
        public SBI20_Response()
        {
            CodeRun = "SBI20";
        }

        [DataMember(Code = (byte)ParameterCode.Url, IsOptional = false)]
        public string Url {get; set;}

		public SBI20_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "SBI20";
		}
    }
	/// <summary>
	/// Adds no members of its own beyond ResponseBase; only CodeRun distinguishes it.
	/// </summary>
	public class SBI23_Response : ResponseBase
    {
        public SBI23_Response()
        {
            CodeRun = "SBI23";
        }
		public SBI23_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "SBI23";
		}
    }
	/// <summary>
	/// Announces one seat occupant with required table, user, state, master flag, position, cash
	/// and display name.
	/// </summary>
	public class SBI2_Push : PushBase
    {

        public SBI2_Push()
        {
            CodeRun = "SBI2";
        }
		public SBI2_Push(Dictionary<byte, object> dict) : base(dict) {
			CodeRun = "SBI2";
		}

        [DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
        public string TableId {get; set;}

        [DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
        public string Username {get; set;}

        [DataMember(Code = (byte)ParameterCode.PlayerState, IsOptional = false)]
        public int PlayerState {get; set;}

        [DataMember(Code = (byte)ParameterCode.IsMaster, IsOptional = false)]
        public bool IsMaster {get; set;}

        [DataMember(Code = (byte)ParameterCode.Position, IsOptional = false)]
        public int Position {get; set;}

        [DataMember(Code = (byte)ParameterCode.Cash, IsOptional = false)]
        public long Cash {get; set;}

        [DataMember(Code = (byte)ParameterCode.DisplayName, IsOptional = false)]
        public string DisplayName {get; set;}

    }
    
	/// <summary>
	/// Six Int32 timing values. Serialize always emits exactly 24 bytes, and Deserialize reads the
	/// first 24 bytes of its buffer, ignoring any beyond them.
	/// </summary>
	public class Time
    {
         public Time(){
		}
         public Int32 Turn {get; set;}
         public Int32 Deal {get; set;}
         public Int32 AnimFinishRound {get; set;}
         public Int32 PhaseEnd {get; set;}
         public Int32 PhaseSummary {get; set;}
         public Int32 Free {get; set;}

		public static byte GetByteRegister() {
			return 105;
		}

		/// <summary>
		/// Writes the six values in declaration order, 4 bytes each.
		/// </summary>
		public static byte[] Serialize(object obj) {
			Time customType = (Time)obj;
			using (MemoryStream m = new MemoryStream()) 
			using (BinaryWriter writer = new BinaryWriter(m)) {
				    writer.Write(customType.Turn);
				    writer.Write(customType.Deal);
				    writer.Write(customType.AnimFinishRound);
				    writer.Write(customType.PhaseEnd);
				    writer.Write(customType.PhaseSummary);
				    writer.Write(customType.Free);
				return m.ToArray();
			}
		}

		/// <summary>
		/// A buffer shorter than 24 bytes throws EndOfStreamException partway through.
		/// </summary>
		public static object Deserialize(byte[] bytes) {
			Time customType = new Time();
			using (MemoryStream m = new MemoryStream(bytes)) 
			using (BinaryReader reader = new BinaryReader(m)) {
				customType.Turn=reader.ReadInt32();
				customType.Deal=reader.ReadInt32();
				customType.AnimFinishRound=reader.ReadInt32();
				customType.PhaseEnd=reader.ReadInt32();
				customType.PhaseSummary=reader.ReadInt32();
				customType.Free = reader.ReadInt32();
			}
			return customType;
		}
	}
	/// <summary>
	/// All members are optional. SmallBlind uses literal code 47, and Times carries the Time type
	/// from this file.
	/// </summary>
	public class SBI2_Response : ResponseBase
    {
        public SBI2_Response()
        {
            CodeRun = "SBI2";
        }
		public SBI2_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "SBI2";
		}

        [DataMember(Code = (byte)ParameterCode.Blind, IsOptional = true)]
        public long Blind {get; set;}

        [DataMember(Code = (byte)47, IsOptional = true)]
        public long SmallBlind {get; set;}

        [DataMember(Code = (byte)ParameterCode.MinCashin, IsOptional = true)]
        public long MinCashin {get; set;}

        [DataMember(Code = (byte)ParameterCode.MaxCashin, IsOptional = true)]
        public long MaxCashin {get; set;}

        [DataMember(Code = (byte)ParameterCode.Times, IsOptional = true)]
        public Time Times {get; set;}

        [DataMember(Code = (byte)ParameterCode.SlotCount, IsOptional = true)]
        public int SlotCount {get; set;}

    }
    
	/// <summary>
	/// Push reporting a user's Ready value. It shares the Ready parameter code with SBI3_Response.
	/// </summary>
	public class SBI3_Push : PushBase
    {
        public SBI3_Push()
        {
            CodeRun = "SBI3";
        }
		public SBI3_Push(Dictionary<byte, object> dict) : base(dict) {
			CodeRun = "SBI3";
		}

        [DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
        public string Username {get; set;}

        [DataMember(Code = (byte)ParameterCode.Ready, IsOptional = false)]
        public int Ready {get; set;}

    }
	/// <summary>
	/// Returns a single required Ready int under the same code used by SBI3_Push.
	/// </summary>
	public class SBI3_Response : ResponseBase
    {
        public SBI3_Response()
        {
            CodeRun = "SBI3";
        }
		public SBI3_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "SBI3";
		}

        [DataMember(Code = (byte)ParameterCode.Ready, IsOptional = false)]
        public int Ready {get; set;}

    }
	/// <summary>
	/// Derives from MessageBase. It carries a card array, a player-name array and the current
	/// player, all required.
	/// </summary>
	public class SBI4_Push : MessageBase
    {
        public SBI4_Push()
        {
            CodeRun = "SBI4";
        }
		public SBI4_Push(Dictionary<byte, object> dict) : base(dict) {
			CodeRun = "SBI4";
		}

        [DataMember(Code = (byte)ParameterCode.Cards, IsOptional = false)]
        public int[] Cards {get; set;}

        [DataMember(Code = (byte)ParameterCode.Players, IsOptional = false)]
        public string[] Players {get; set;}

        [DataMember(Code = (byte)ParameterCode.Current_Player, IsOptional = false)]
        public string Current_Player {get; set;}

    }
    
	/// <summary>
	/// Request with four required members; JType uses literal code 13. As in SBI0_Request, only the
	/// parameterless constructor sets CodeRun.
	/// </summary>
	public class SBI5_Request : RequestBase
    {
        public SBI5_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {
        }
        public SBI5_Request()
        {
            CodeRun = "SBI5";
        }

        [DataMember(Code = (byte)ParameterCode.GameId, IsOptional = false)]
        public string GameId {get; set;}

        [DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
        public string TableId {get; set;}

        [DataMember(Code = (byte)ParameterCode.Position, IsOptional = false)]
        public int Position {get; set;}

        [DataMember(Code = (byte)13, IsOptional = false)]
        public int JType {get; set;}

    }
	/// <summary>
	/// Full view of one player, including the actual Cards array. Player carries only NumberCard, a
	/// count, instead.
	/// </summary>
	public class User
    {
         public User(){
		}
         public String Username {get; set;}
         public Int32 PlayerState {get; set;}
         public int[] Cards {get; set;}
         public long Cash {get; set;}
         public bool IsMaster {get; set;}
         public Int32 Position {get; set;}

		public static byte GetByteRegister() {
			return 117;
		}

		/// <summary>
		/// Cards.Length is read for both the prefix and the loop bound, so a null Cards throws
		/// NullReferenceException. For Cards {3, 7, 12}, the section written is the count 3
		/// followed by three Int32 values, 16 bytes.
		/// </summary>
		public static byte[] Serialize(object obj) {
			User customType = (User)obj;
			using (MemoryStream m = new MemoryStream()) 
			using (BinaryWriter writer = new BinaryWriter(m)) {
				    writer.Write(customType.Username);
				    writer.Write(customType.PlayerState);
				    writer.Write(customType.Cards.Length);
				    for (int i = 0; i < customType.Cards.Length; i++) {
				        writer.Write(customType.Cards[i]);
				    }
				    writer.Write(customType.Cash);
				    writer.Write(customType.IsMaster);
				    writer.Write(customType.Position);
				return m.ToArray();
			}
		}

		/// <summary>
		/// Reads the card count, then that many Int32 values, then Cash, IsMaster and Position. The
		/// count must come from a matching Serialize, or every later read is misaligned.
		/// </summary>
		public static object Deserialize(byte[] bytes) {
			User customType = new User();
			using (MemoryStream m = new MemoryStream(bytes)) 
			using (BinaryReader reader = new BinaryReader(m)) {
				customType.Username=reader.ReadString();
				customType.PlayerState=reader.ReadInt32();
				int lenCards = reader.ReadInt32();
				customType.Cards = new int[lenCards];
				for (int i = 0; i < lenCards; i++) {
				    customType.Cards[i]=reader.ReadInt32();
				}
				customType.Cash=reader.ReadInt64();
				customType.IsMaster=reader.ReadBoolean();
				customType.Position = reader.ReadInt32();
			}
			return customType;
		}
	}
	/// <summary>
	/// Seat entry used in SBI5_Response.Players. It exposes how many cards a player holds rather
	/// than the cards themselves.
	/// </summary>
	public class Player
    {
         public Player(){
		}
         public String Username {get; set;}
         public Int32 PlayerState {get; set;}
         public Int32 NumberCard {get; set;}
         public long Cash {get; set;}
         public bool IsMaster {get; set;}
         public Int32 Position {get; set;}

		public static byte GetByteRegister() {
			return 112;
		}

		/// <summary>
		/// Fixed-size fields come to 21 bytes: PlayerState 4, NumberCard 4, Cash 8, IsMaster 1 and
		/// Position 4, plus the length-prefixed Username.
		/// </summary>
		public static byte[] Serialize(object obj) {
			Player customType = (Player)obj;
			using (MemoryStream m = new MemoryStream()) 
			using (BinaryWriter writer = new BinaryWriter(m)) {
				    writer.Write(customType.Username);
				    writer.Write(customType.PlayerState);
				    writer.Write(customType.NumberCard);
				    writer.Write(customType.Cash);
				    writer.Write(customType.IsMaster);
				    writer.Write(customType.Position);
				return m.ToArray();
			}
		}

		/// <summary>
		/// Reads back in Serialize order; a short buffer throws EndOfStreamException.
		/// </summary>
		public static object Deserialize(byte[] bytes) {
			Player customType = new Player();
			using (MemoryStream m = new MemoryStream(bytes)) 
			using (BinaryReader reader = new BinaryReader(m)) {
				customType.Username=reader.ReadString();
				customType.PlayerState=reader.ReadInt32();
				customType.NumberCard=reader.ReadInt32();
				customType.Cash=reader.ReadInt64();
				customType.IsMaster=reader.ReadBoolean();
				customType.Position = reader.ReadInt32();
			}
			return customType;
		}
	}
	/// <summary>
	/// Every member is optional. Literal codes 18, 19 and 21 bind CurrentPlayer, CurrentAction and
	/// DropCards, and IsLock shares code 33 with SBI12_Response.Lock.
	/// </summary>
	public class SBI5_Response : ResponseBase
    {
       public SBI5_Response()
        {
            CodeRun = "SBI5";
        }
		public SBI5_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "SBI5";
		}

        [DataMember(Code = (byte)ParameterCode.State, IsOptional = true)]
        public int State {get; set;}

        [DataMember(Code = (byte)33, IsOptional = true)]
        public bool IsLock {get; set;}

        [DataMember(Code = (byte)ParameterCode.User, IsOptional = true)]
        public User User {get; set;}

        [DataMember(Code = (byte)ParameterCode.Players, IsOptional = true)]
        public Player[] Players {get; set;}

        [DataMember(Code = (byte)18, IsOptional = true)]
        public string CurrentPlayer {get; set;}

        [DataMember(Code = (byte)19, IsOptional = true)]
        public int CurrentAction {get; set;}

        [DataMember(Code = (byte)ParameterCode.TimeRemain, IsOptional = true)]
        public int TimeRemain {get; set;}

        [DataMember(Code = (byte)21, IsOptional = true)]
        public int[] DropCards {get; set;}

        [DataMember(Code = (byte)ParameterCode.Jackpot, IsOptional = true)]
        public bool Jackpot {get; set;}

        [DataMember(Code = (byte)ParameterCode.TotalPot, IsOptional = true)]
        public long TotalPot {get; set;}

    }
    
	/// <summary>
	/// Required table, user, dealer, next player, end-of-round flag, reason, message and two cash
	/// amounts under named parameter codes.
	/// </summary>
	public class SBI6_Push : PushBase
    {
        public SBI6_Push()
        {
            CodeRun = "SBI6";
        }
		public SBI6_Push(Dictionary<byte, object> dict) : base(dict) {
			CodeRun = "SBI6";
		}

        [DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
        public string TableId {get; set;}

        [DataMember(Code = (byte)ParameterCode.Username, IsOptional = false)]
        public string Username {get; set;}

        [DataMember(Code = (byte)ParameterCode.Dealer, IsOptional = false)]
        public string Dealer {get; set;}

        [DataMember(Code = (byte)ParameterCode.NextPlayer, IsOptional = false)]
        public string NextPlayer {get; set;}

        [DataMember(Code = (byte)ParameterCode.EndRound, IsOptional = false)]
        public bool EndRound {get; set;}

        [DataMember(Code = (byte)ParameterCode.Reason, IsOptional = false)]
        public int Reason {get; set;}

        [DataMember(Code = (byte)ParameterCode.Msg, IsOptional = false)]
        public string Msg {get; set;}

        [DataMember(Code = (byte)ParameterCode.CashGold, IsOptional = false)]
        public long CashGold {get; set;}

        [DataMember(Code = (byte)ParameterCode.CashSilver, IsOptional = false)]
        public long CashSilver {get; set;}

    }
    
	/// <summary>
	/// Adds no members beyond ResponseBase; both constructors set CodeRun to SBI6.
	/// </summary>
	public class SBI6_Response : ResponseBase
    {
        public SBI6_Response()
        {
            CodeRun = "SBI6";
        }
        public SBI6_Response(Dictionary<byte, object> data) : base(data) {
			CodeRun = "SBI6";
		}
    }
}
