/*
 * Defines the message contracts for a table game on a Photon socket server: requests the client
 * sends, responses the server returns, and pushes it broadcasts. Each class derives from
 * RequestBase, ResponseBase or PushBase, and every constructor sets CodeRun to a fixed tag string.
 * Push, response and request classes of one operation share that tag, so the tag alone does not
 * tell them apart. Scalar and array values map to byte parameter codes through Photon's DataMember
 * attribute, while nested objects and arrays of them go through CustomMember under a string name.
 * Several messages reuse nested types declared in other classes, so editing one nested type
 * changes the shape of every message that refers to it.
 */
using System;
using System.Collections.Generic;

using Photon.SocketServer.Rpc;
using Photon.SocketServer;

using GameProtocol.Protocol;

namespace GameProtocol.XOD
{
    //SBI_XOD2
    public class SBI2_XOD_Response : ResponseBase
    {
        /// <summary>
        /// The parameterless constructor leaves every property at its default, zero for numbers and
        /// null for arrays and nested objects, until the caller fills them.
        /// </summary>
        public SBI2_XOD_Response() { CodeRun = "SBI_XOD2"; }
        /// <summary>
        /// The received parameters go to ResponseBase first and the tag is assigned afterwards, so
        /// CodeRun always ends as SBI_XOD2 whatever the base constructor did with it.
        /// </summary>
        public SBI2_XOD_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "SBI_XOD2";
        }

        /// <summary>
        /// Every DataMember in this class is marked IsOptional = false, so each of these codes is
        /// declared as required.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.CashType, IsOptional = false)]
        public int CashType { get; set; }

        [DataMember(Code = (byte)ParameterCode.Blind, IsOptional = false)]
        public long Blind { get; set; }

        /// <summary>
        /// BetValues is a long array; this class enforces no length, order or range on its entries.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.BetValues, IsOptional = false)]
        public long[] BetValues { get; set; }

        /// <summary>
        /// MinCashin and MaxCashin travel under separate codes; nothing in this class checks that
        /// the minimum does not exceed the maximum.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.MinCashin, IsOptional = false)]
        public long MinCashin { get; set; }

        [DataMember(Code = (byte)ParameterCode.MaxCashin, IsOptional = false)]
        public long MaxCashin { get; set; }

        /// <summary>
        /// Times has no parameter code; it travels under the CustomMember name Times, and the
        /// nested Time class below defines its shape.
        /// </summary>
        [CustomMember(Name = "Times")]
        public Time Times { get; set; }

        /// <summary>
        /// Time groups eight int settings named Deal through Free; this class fixes no unit or
        /// range for them.
        /// </summary>
        public class Time
        {
            public Time() {}

            public int Deal { get; set; }

            public int TurnBet { get; set; }

            public int TurnDealer { get; set; }
            public int ShowDice { get; set; }

            public int ShowWinSlots { get; set; }

            public int PhaseSummary { get; set; }

            public int PhaseEnd { get; set; }

            public int Free { get; set; }

            /// <summary>
            /// The format string lists PhaseEnd before PhaseSummary, and the argument list follows
            /// the same order, so placeholders and arguments must be edited together.
            /// </summary>
            public override string ToString()
            {
                return string.Format("[Time: Deal={0}, TurnBet={1}, TurnDealer={2}, ShowDice={3}, PhaseEnd={4}, PhaseSummary={5}, Free={6}]", Deal, TurnBet, TurnDealer, ShowDice, PhaseEnd, PhaseSummary, Free);
            }
        }

        /// <summary>
        /// Tip is a required long code, separate from the bet and cash-in amounts.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Tip, IsOptional = false)]
        public long Tip { get; set; }

        /// <summary>
        /// SlotsRates is one object sent by CustomMember name, holding an int for each of the seven
        /// slot keys declared in SlotsRate.
        /// </summary>
        [CustomMember(Name = "SlotsRates")]
        public SlotsRate SlotsRates { get; set; }
        /// <summary>
        /// The property names are slot keys and are used as they stand; CurrentBet in
        /// SBI5_XOD_Response repeats the same seven names with long values, so adding a slot key
        /// means editing both classes.
        /// </summary>
        public class SlotsRate
        {
            public SlotsRate() {}

            public int S_EVEN { get; set; }

            public int S_ODD { get; set; }

            public int S_40 { get; set; }

            public int S_04 { get; set; }

            public int S_31 { get; set; }

            public int S_13 { get; set; }

            public int S_22 { get; set; }

            /// <summary>
            /// The seven properties are printed in declaration order, each placeholder matching its
            /// argument position.
            /// </summary>
            public override string ToString()
            {
                return string.Format("[SlotsRate: S_EVEN={0}, S_ODD={1}, S_40={2}, S_04={3}, S_31={4}, S_13={5}, S_22={6}]", S_EVEN, S_ODD, S_40, S_04, S_31, S_13, S_22);
            }
        }

        /// <summary>
        /// SlotCount and Slots are separate required codes; nothing here ties SlotCount to the
        /// length of Slots.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.SlotCount, IsOptional = false)]
        public int SlotCount { get; set; }

        [DataMember(Code = (byte)ParameterCode.Slots, IsOptional = false)]
        public string[] Slots { get; set; }

        /// <summary>
        /// MaxBetOnSlot is a long, matching the long amounts in BetValues, MinCashin and MaxCashin.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.MaxBetOnSlot, IsOptional = false)]
        public long MaxBetOnSlot { get; set; }

    }

    //SBI30_XOD
    public class SBI30_XOD_Response : ResponseBase
    {
        public SBI30_XOD_Response() { CodeRun = "SBI30_XOD"; }
        /// <summary>
        /// Same pattern as the other responses: ResponseBase receives the dictionary, then the tag
        /// SBI30_XOD is set.
        /// </summary>
        public SBI30_XOD_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "SBI30_XOD";
        }

        /// <summary>
        /// Players is an array of the nested Player below, carried under the CustomMember name
        /// Players.
        /// </summary>
        [CustomMember(Name = "Players")]
        public Player[] Players { get; set; }
        /// <summary>
        /// This Player is a different type from SBI5_XOD_Response.Player: it spells UserName with a
        /// capital N, uses an int State instead of a bool PlayerState, and has no Bet, so the two
        /// cannot be swapped.
        /// </summary>
        public class Player
        {
            public Player() {}

            public string UserName { get; set; }

            public string DispName { get; set; }

            public bool IsMaster { get; set; }

            public int State { get; set; }

            public long Cash { get; set; }

            public int Position { get; set; }
        }
    }

    //SBI31_XOD
    public class SBI31_XOD_Push : PushBase
    {
        /// <summary>
        /// SBI31_XOD_Push and SBI31_XOD_Response both set the tag SBI31_XOD, so code that tells
        /// them apart must use their types or base classes, not CodeRun.
        /// </summary>
        public SBI31_XOD_Push() { CodeRun = "SBI31_XOD"; }
        public SBI31_XOD_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "SBI31_XOD";
        }

        /// <summary>
        /// Both view slot codes are optional in the push; if no value is assigned, the int stays 0,
        /// which cannot be told apart from a sent 0.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.ViewSlot1, IsOptional = true)]
        public int view_slot_1 { get; set; }

        [DataMember(Code = (byte)ParameterCode.ViewSlot2, IsOptional = true)]
        public int view_slot_2 { get; set; }
    }

    public class SBI31_XOD_Response : ResponseBase
    {
        public SBI31_XOD_Response() { CodeRun = "SBI31_XOD"; }
        public SBI31_XOD_Response(Dictionary<byte, object> data)
            : base(data)
        { CodeRun = "SBI31_XOD";
        }

        /// <summary>
        /// In the response the same two codes are marked required, unlike the push above.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.ViewSlot1, IsOptional = false)]
        public int view_slot_1 { get; set; }

        [DataMember(Code = (byte)ParameterCode.ViewSlot2, IsOptional = false)]
        public int view_slot_2 { get; set; }
    }

    //SBI_XOD5
    public class SBI5_XOD_Request : RequestBase
    {
        /// <summary>
        /// Used when an OperationRequest has arrived: RequestBase receives the protocol and the
        /// request, then the tag SBI_XOD5 is set.
        /// </summary>
        public SBI5_XOD_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest)
        {
            CodeRun = "SBI_XOD5";
        }

        /// <summary>
        /// Builds an empty request with the same tag; GameId and TableId stay null and Position and
        /// JType stay 0 until assigned.
        /// </summary>
        public SBI5_XOD_Request()
        {
            CodeRun = "SBI_XOD5";
        }

        /// <summary>
        /// GameId and TableId are strings and Position and JType are ints, and all four codes are
        /// marked required.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.GameId, IsOptional = false)]
        public string GameId { get; set; }

        [DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
        public string TableId { get; set; }

        [DataMember(Code = (byte)ParameterCode.Position, IsOptional = false)]
        public int Position { get; set; }

        [DataMember(Code = (byte)ParameterCode.JType, IsOptional = false)]
        public int JType { get; set; }
    }
    public class SBI5_XOD_Response : ResponseBase
    {
        public SBI5_XOD_Response() { CodeRun = "SBI_XOD5"; }
        /// <summary>
        /// ResponseBase receives the dictionary first; the tag SBI_XOD5 is set afterwards and
        /// matches SBI5_XOD_Request.
        /// </summary>
        public SBI5_XOD_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "SBI_XOD5";
        }


        /// <summary>
        /// MinCashin is an int here, while SBI2_XOD_Response declares the same parameter code as
        /// long, so a value moved between the two classes needs a conversion.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.MinCashin, IsOptional = false)]
        public int MinCashin { get; set; }

        [DataMember(Code = (byte)ParameterCode.TableState, IsOptional = false)]
        public int TableState { get; set; }

        /// <summary>
        /// TotalUserBet is a long and uses the same code as the TotalUserBet in XOD2_Response and
        /// XOD7_Push.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.TotalUserBet, IsOptional = false)]
        public long TotalUserBet { get; set; }

        /// <summary>
        /// Users holds a single Player object and Players an array of them, each under its own
        /// CustomMember name, and both use the Player class nested here.
        /// </summary>
        [CustomMember(Name = "Users")]
        public Player Users { get; set; }

        [CustomMember(Name = "Players")]
        public Player[] Players { get; set; }

        /// <summary>
        /// Each Player carries its own CurrentBet in Bet, separate from the message-level
        /// CurrentBets below.
        /// </summary>
        public class Player
        {
            public Player() {}

            public string Username { get; set; }

            public string DispName { get; set; }

            public bool PlayerState { get; set; }

            public bool IsMaster { get; set; }

            public long Cash { get; set; }

            public int Position { get; set; }

            public CurrentBet Bet { get; set; }
             
            /// <summary>
            /// The label Cashin in the output prints the Cash property.
            /// </summary>
            public override string ToString()
            {
                return string.Format("[Player: Username={0}, DispName={1}, PlayerState={2}, Cashin={3}, Position={4}]", Username, DispName, PlayerState, Cash, Position);
            }
        }

        [CustomMember(Name = "CurrentBets")]
        public CurrentBet CurrentBets { get; set; }

        /// <summary>
        /// XOD10_Response.Record reuses this class for its Bets, so changing it changes both
        /// messages.
        /// </summary>
        public class CurrentBet
        {
            public CurrentBet() {}

            public long S_EVEN { get; set; }

            public long S_ODD { get; set; }

            public long S_40 { get; set; }

            public long S_04 { get; set; }

            public long S_31 { get; set; }

            public long S_13 { get; set; }

            public long S_22 { get; set; }

            public override string ToString()
            {
                // All seven slot keys are printed in declaration order.
                return string.Format("[CurrentBet: S_EVEN={0}, S_ODD={1}, S_40={2}, S_04={3}, S_31={4}, S_13={5}, S_22={6}]", S_EVEN, S_ODD, S_40, S_04, S_31, S_13, S_22);
            }
        }

        /// <summary>
        /// SellSlots here is a plain string array under a parameter code, while XOD7_Push.SellSlots
        /// with the same property name is an array of SellSlot objects under a CustomMember name.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.SellSlots, IsOptional = false)]
        public string[] SellSlots { get; set; }

        /// <summary>
        /// Slots reuses XOD7_Push.Slot, so this response and the XOD7 push share one slot shape
        /// with SlotId, PlayerAccept, UserBet and Total.
        /// </summary>
        [CustomMember(Name = "Slots")]
        public XOD7_Push.Slot[] Slots { get; set; }

        /// <summary>
        /// Master is a required string, separate from the bool IsMaster flag on each Player.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Master, IsOptional = false)]
        public string Master { get; set; }

        /// <summary>
        /// The codes from here down are optional; if not assigned, TimeRemain, TotalPot and
        /// PotRotate stay 0, Jackpot stays false and Histories stays null.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.TimeRemain, IsOptional = true)]
        public int TimeRemain { get; set; }

        [DataMember(Code = (byte)ParameterCode.Jackpot, IsOptional = true)]
        public bool Jackpot { get; set; }

        [DataMember(Code = (byte)ParameterCode.TotalPot, IsOptional = true)]
        public long TotalPot{ get; set; }

        [DataMember(Code = (byte)ParameterCode.PotRotate, IsOptional = true)]
        public float PotRotate { get; set; }
        [DataMember(Code = (byte)ParameterCode.Histories, IsOptional = true)]
        public int[] Histories { get; set; }

    }

    //SBI_XOD6
    public class SBI6_XOD_Response : ResponseBase
    {
        /// <summary>
        /// Declares no members of its own; the tag SBI_XOD6 and whatever ResponseBase carries make
        /// up the whole message.
        /// </summary>
        public SBI6_XOD_Response() { CodeRun = "SBI_XOD6"; }
        public SBI6_XOD_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "SBI_XOD6";
        }
    }

    //SBI70_XOD
    public class SBI70_XOD_Push : PushBase
    {
        public SBI70_XOD_Push() { CodeRun = "SBI70_XOD"; }
        /// <summary>
        /// TableId is the only required code in this push; Message and PlayerName are optional.
        /// </summary>
        public SBI70_XOD_Push(Dictionary<byte, object> dict)
            : base(dict) { CodeRun = "SBI70_XOD"; }


        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public String Message { get; set; }
        [DataMember(Code = (byte)ParameterCode.PlayerName, IsOptional = true)]
        public String PlayerName { get; set; }
        [DataMember(Code = (byte)ParameterCode.TableId, IsOptional = false)]
        public String TableId { get; set; }
    }

    //SBI_XOD7
    public class SBI7_XOD_Response : ResponseBase
    {
        /// <summary>
        /// Like SBI6_XOD_Response, this class adds nothing but the tag SBI_XOD7.
        /// </summary>
        public SBI7_XOD_Response() { CodeRun = "SBI_XOD7"; }
        public SBI7_XOD_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "SBI_XOD7";
        }
    }

    //XOD0
    public class XOD0_Push : PushBase
    {
        /// <summary>
        /// The push holds only an optional Message; XOD1_Push and XOD30_Push have the same shape
        /// with other tags.
        /// </summary>
        public XOD0_Push() { CodeRun = "XOD0"; }
        public XOD0_Push(Dictionary<byte, object> dict)
            : base(dict)
        { CodeRun = "XOD0";}

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public String Message { get; set; }
    }

    //XOD10
    public class XOD10_Response : ResponseBase
    {
        public XOD10_Response() { CodeRun = "XOD10"; }
        public XOD10_Response(Dictionary<byte, object> data)
            : base(data)
        { CodeRun = "XOD10"; }

        /// <summary>
        /// Records is an array of Record objects sent under the CustomMember name Records.
        /// </summary>
        [CustomMember(Name = "Records")]
        public Record[] Records { get; set; }
        /// <summary>
        /// Record mixes types: Time is a DateTime, Bets reuses SBI5_XOD_Response.CurrentBet, and
        /// Result is a string array whose entries are not checked here against the slot key names.
        /// </summary>
        public class Record
        {
            public Record() {}

            public string TableId { get; set; }

            public DateTime Time { get; set; }

            public SBI5_XOD_Response.CurrentBet Bets { get; set; }

            public string[] Result { get; set; }

            public long WinLoseCash { get; set; }

            public string UrlPlayback { get; set; }
        }
    }

    //XOD1
    public class XOD1_Push : PushBase
    {
        public XOD1_Push() { CodeRun = "XOD1"; }
        public XOD1_Push(Dictionary<byte, object> dict)
            : base(dict)
        { CodeRun = "XOD1"; }

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public String Message { get; set; }
    }

    //XOD2
    public class XOD2_Push : PushBase
    {
        public XOD2_Push() { CodeRun = "XOD2"; }
        /// <summary>
        /// XOD2 has three classes sharing this tag: this push, XOD2_Response and XOD2_Request.
        /// </summary>
        public XOD2_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "XOD2";
        }

        /// <summary>
        /// Only Message is optional in this push; PlayerName, SlotId, Bet, Total and Cash are
        /// required.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.PlayerName, IsOptional = false)]
        public string PlayerName { get; set; }

        [DataMember(Code = (byte)ParameterCode.SlotId, IsOptional = false)]
        public string SlotId { get; set; }

        [DataMember(Code = (byte)ParameterCode.Bet, IsOptional = false)]
        public long Bet { get; set; }

        [DataMember(Code = (byte)ParameterCode.Total, IsOptional = false)]
        public long Total { get; set; }

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public string Message { get; set; }

        [DataMember(Code = (byte)ParameterCode.Cash, IsOptional = false)]
        public long Cash { get; set; }
    }
    /// <summary>
    /// The response carries both Bet and UserBet, and both Total and TotalUserBet, under separate
    /// codes; this class does not compute one from another.
    /// </summary>
    public class XOD2_Response : ResponseBase
    {
        public XOD2_Response() { CodeRun = "XOD2"; }
        public XOD2_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "XOD2";
        }

        [DataMember(Code = (byte)ParameterCode.SlotId, IsOptional = false)]
        public string SlotId { get; set; }

        [DataMember(Code = (byte)ParameterCode.Bet, IsOptional = false)]
        public long Bet { get; set; }

        [DataMember(Code = (byte)ParameterCode.UserBet, IsOptional = false)]
        public long UserBet { get; set; }

        [DataMember(Code = (byte)ParameterCode.Total, IsOptional = false)]
        public long Total { get; set; }

        [DataMember(Code = (byte)ParameterCode.TotalUserBet, IsOptional = false)]
        public long TotalUserBet { get; set; }

        [DataMember(Code = (byte)ParameterCode.Cash, IsOptional = false)]
        public long Cash { get; set; }
    }
    public class XOD2_Request : RequestBase
    {
        public XOD2_Request() { CodeRun = "XOD2"; }
        /// <summary>
        /// RequestBase receives the protocol and the incoming request; the tag is set after the
        /// base constructor runs.
        /// </summary>
        public XOD2_Request(IRpcProtocol protocol, OperationRequest operationRequest)
            : base(protocol, operationRequest) {CodeRun = "XOD2";}
        /// <summary>
        /// SendParameters is fully qualified because Photon.SocketServer, also imported, has a type
        /// of the same name; the bare name would be ambiguous.
        /// </summary>
        public XOD2_Request(IRpcProtocol protocol, OperationRequest operationRequest, GameProtocol.Protocol.SendParameters sendParameters)
            : base(protocol, operationRequest, sendParameters) { CodeRun = "XOD2"; }

        /// <summary>
        /// The property is named Bet but bound to ParameterCode.UserBet, so a sender must put the
        /// amount under the UserBet code, and renaming the property does not change the parameter
        /// key.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.UserBet, IsOptional = false)]
        public long Bet { get; set; }

        [DataMember(Code = (byte)ParameterCode.SlotId, IsOptional = false)]
        public string SlotId { get; set; }
        
    }

    //XOD30
    public class XOD30_Push : PushBase
    {
        public XOD30_Push() { CodeRun = "XOD30"; }
        public XOD30_Push(Dictionary<byte, object> dict)
            : base(dict)
        { CodeRun = "XOD30"; }

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public String Message { get; set; }
    }

    //XOD3
    public class XOD3_Push : PushBase
    {
        /// <summary>
        /// Same pattern as the other pushes: PushBase receives the dictionary, then the tag XOD3 is
        /// set.
        /// </summary>
        public XOD3_Push() { CodeRun = "XOD3"; }
        public XOD3_Push(Dictionary<byte, object> dict)
            : base(dict)
        { CodeRun = "XOD3"; }

        [DataMember(Code = (byte)ParameterCode.PlayerName, IsOptional = false)]
        public string PlayerName { get; set; }

        /// <summary>
        /// XOD3_Push reuses XOD3_Response.Slot, which has only SlotId and Total, unlike
        /// XOD7_Push.Slot with its extra PlayerAccept and UserBet.
        /// </summary>
        [CustomMember(Name = "Slots")]
        public XOD3_Response.Slot[] Slots { get; set; }

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public string Message { get; set; }

        [DataMember(Code = (byte)ParameterCode.Cash, IsOptional = false)]
        public long Cash { get; set; }
    }
    public class XOD3_Response : ResponseBase
    {
        public XOD3_Response() { CodeRun = "XOD3"; }
        public XOD3_Response(Dictionary<byte, object> data)
            : base(data)
        { CodeRun = "XOD3"; }

        [CustomMember(Name = "Slots")]
        public Slot[] Slots { get; set; }

        public class Slot
        {
            public Slot() {}

            public string SlotId { get; set; }

            public long Total { get; set; }

            public override string ToString()
            {
                return string.Format("[Slot: SlotId={0}, Total={1}]", SlotId, Total);
            }
        }

        /// <summary>
        /// Cash is a required long in both the XOD3 response and the XOD3 push.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Cash, IsOptional = false)]
        public long Cash { get; set; }
    }

    //XOD4
    public class XOD4_Push : PushBase
    {
        /// <summary>
        /// PlayerName is required and Message optional in this push; XOD4_Response declares nothing
        /// beyond its tag.
        /// </summary>
        public XOD4_Push() { CodeRun = "XOD4"; }
        public XOD4_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "XOD4";
        }

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public String Message { get; set; }

        [DataMember(Code = (byte)ParameterCode.PlayerName, IsOptional = false)]
        public String PlayerName { get; set; }
    }
    public class XOD4_Response : ResponseBase
    {
        public XOD4_Response() { CodeRun = "XOD4"; }
        public XOD4_Response(Dictionary<byte, object> data)
            : base(data)
        { CodeRun = "XOD4"; }
    }

    //XOD5
    public class XOD5_Push : PushBase
    {
        /// <summary>
        /// The push carries PlayerName and SlotId; XOD5_Response below carries only SlotId.
        /// </summary>
        public XOD5_Push() { CodeRun = "XOD5"; }
        public XOD5_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "XOD5";
        }

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public string Message { get; set; }

        [DataMember(Code = (byte)ParameterCode.PlayerName, IsOptional = false)]
        public string PlayerName { get; set; }

        [DataMember(Code = (byte)ParameterCode.SlotId, IsOptional = false)]
        public string SlotId { get; set; }

    }
    public class XOD5_Response : ResponseBase
    {
        public XOD5_Response() { CodeRun = "XOD5"; }
        public XOD5_Response(Dictionary<byte, object> data)
            : base(data)
        { CodeRun = "XOD5"; }

        [DataMember(Code = (byte)ParameterCode.SlotId, IsOptional = false)]
        public string SlotId { get; set; }
    }

    //XOD6
    public class XOD6_Push : PushBase
    {
        public XOD6_Push() { CodeRun = "XOD6"; }
        public XOD6_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "XOD6";
        }

        /// <summary>
        /// Message is optional in this push but marked required in XOD6_Response below.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public string Message { get; set; }

        [DataMember(Code = (byte)ParameterCode.PlayerName, IsOptional = false)]
        public string PlayerName { get; set; }

        [DataMember(Code = (byte)ParameterCode.SlotId, IsOptional = false)]
        public string SlotId { get; set; }

    }
    public class XOD6_Response : ResponseBase
    {
        public XOD6_Response() { CodeRun = "XOD6"; }
        public XOD6_Response(Dictionary<byte, object> data)
            : base(data)
        { CodeRun = "XOD6"; }

        [DataMember(Code = (byte)ParameterCode.SlotId, IsOptional = false)]
        public string SlotId { get; set; }

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = false)]
        public string Message { get; set; }
    }

    //XOD70
    public class XOD70_Push : PushBase
    {
        /// <summary>
        /// Duration is the one required code here, an int whose unit this class does not fix.
        /// </summary>
        public XOD70_Push() { CodeRun = "XOD70"; }
        public XOD70_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "XOD70";
        }

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public String Message { get; set; }
        [DataMember(Code = (byte)ParameterCode.PlayerName, IsOptional = true)]
        public String PlayerName { get; set; }

        [DataMember(Code = (byte)ParameterCode.Duration, IsOptional = false)]
        public int Duration{ get; set; }
    }

    //XOD71
    public class XOD71_Push : PushBase
    {
        public XOD71_Push() { CodeRun = "XOD71"; }
        public XOD71_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "XOD71";
        }

        /// <summary>
        /// This push names the player through the UserName code, whereas most other pushes use
        /// PlayerName.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public String Message { get; set; }
        [DataMember(Code = (byte)ParameterCode.UserName, IsOptional = false)]
        public String UserName { get; set; }

        /// <summary>
        /// Dices is an Int32 array; no length or value range is enforced here, and XOD71_Response
        /// and XOD8_Push carry the same code.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Dices, IsOptional = false)]
        public Int32[] Dices { get; set; }
    }
    public class XOD71_Response : ResponseBase
    {
        public XOD71_Response() { CodeRun = "XOD71"; }
        public XOD71_Response(Dictionary<byte, object> data)
            : base(data)
        {
            CodeRun = "XOD71";
        }

        [DataMember(Code = (byte)ParameterCode.UserName, IsOptional = false)]
        public String UserName { get; set; }

        [DataMember(Code = (byte)ParameterCode.Dices, IsOptional = false)]
        public Int32[] Dices { get; set; }
    }

    //XOD7
    public class XOD7_Push : PushBase
    {
        /// <summary>
        /// XOD7_Push declares Slot, SellSlot and Player, which SBI5_XOD_Response and XOD8_Push also
        /// use, so its nested types are shared by several messages.
        /// </summary>
        public XOD7_Push() { CodeRun = "XOD7"; }
        public XOD7_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "XOD7";
        }

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public String Message { get; set; }

        [CustomMember(Name = "SellSlots")]
        public SellSlot[] SellSlots { get; set; }

        /// <summary>
        /// Inside XOD7_Push the name Player resolves to XOD7_Push.Player declared further down,
        /// because C# looks in the enclosing type first, not to the Player classes of other
        /// messages.
        /// </summary>
        public class SellSlot
        {
            public SellSlot() {}

            public string SlotId { get; set; }

            public Player[] Players { get; set; }

            public override string ToString()
            {
                return string.Format("[Slot: SlotId={0}]", SlotId);
            }
        }
        
        [CustomMember(Name = "Slots")]
        public Slot[] Slots { get; set; }

        public class Slot
        {
            public Slot() {}

            public string SlotId { get; set; }

            public string PlayerAccept { get; set; }

            public long UserBet { get; set; }

            public long Total { get; set; }

            public override string ToString()
            {
                return string.Format("[Slot: SlotId={0}, PlayerAccept={1}, UserBet={2}, Total={3}]", SlotId, PlayerAccept, UserBet, Total);
            }
        }


        /// <summary>
        /// TotalUserBet is the only required parameter code in this push besides the optional
        /// Message.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.TotalUserBet, IsOptional = false)]
        public long TotalUserBet { get; set; }

        /// <summary>
        /// Refund holds a single Player object sent by CustomMember name, not an array.
        /// </summary>
        [CustomMember(Name = "Refund")]
        public Player Refund { get; set; }

        /// <summary>
        /// XOD8_Push.Summary is an array of this same type, so its fields are shared by both
        /// pushes.
        /// </summary>
        public class Player
        {
            public Player() {}

            public string Playername { get; set; }

            public long Wlcash { get; set; }

            public long Cash { get; set; }

            public override string ToString()
            {
                return string.Format("[Player: Playername={0}, Wlcash={1}, Cash={2}]", Playername, Wlcash, Cash);
            }
        }
    }

    //XOD8
    public class XOD8_Push : PushBase
    {
        /// <summary>
        /// Same pattern as the other pushes: PushBase receives the dictionary, then the tag XOD8 is
        /// set.
        /// </summary>
        public XOD8_Push() { CodeRun = "XOD8"; }
        public XOD8_Push(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "XOD8";
        }

        [DataMember(Code = (byte)ParameterCode.Message, IsOptional = true)]
        public string Message { get; set; }

        /// <summary>
        /// Dices and WinSlots are required codes; nothing here checks WinSlots entries against the
        /// slot keys or the other messages' slot lists.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.Dices, IsOptional = false)]
        public Int32[] Dices { get; set; }

        [DataMember(Code = (byte)ParameterCode.WinSlots, IsOptional = false)]
        public string[] WinSlots { get; set; }

        /// <summary>
        /// MasterWinChips, MasterPayChips and PayChips all reuse XOD7_Push.SellSlot, each a SlotId
        /// with its own Player array, sent under separate CustomMember names.
        /// </summary>
        [CustomMember(Name = "MasterWinChips")]
        public XOD7_Push.SellSlot[] MasterWinChips { get; set; }

        [CustomMember(Name = "MasterPayChips")]
        public XOD7_Push.SellSlot[] MasterPayChips { get; set; }

        [CustomMember(Name = "PayChips")]
        public XOD7_Push.SellSlot[] PayChips { get; set; }

        [CustomMember(Name = "Summary")]
        public XOD7_Push.Player[] Summary { get; set; }
    }
}
