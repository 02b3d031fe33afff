/*
 * Response for code PRX113 that returns an array of ExItemHistory entries under the History key.
 * ExItemHistory, nested here, serializes itself as RequestId (a four-byte int), then seven
 * length-prefixed strings from Time to Name, then State (a four-byte int). Deserialize reads the
 * same nine fields in the same order, so any added or moved field must change both methods
 * together.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// Cash-out history.
    /// 
    /// CODE: PRX113
    /// </summary>
    public class PRX_CashoutHistory_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_CashoutHistory
        /// </summary>
        public PRX_CashoutHistory_Response()
        {
            CodeRun = "PRX113";
        }

        /// <summary>
        /// Response PRX_CashoutHistory client run
        /// </summary>
        /// <param name="data"></param>
        public PRX_CashoutHistory_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX113";
        }
        [DataMember(Code = (byte)ParameterCode.History, IsOptional = false)]
		public ExItemHistory[] ExItemHistorys { get; set; }
        
        		public class ExItemHistory {
			public ExItemHistory() {
			}
			
			public int RequestId {get; set;}
			public string Time {get; set;}
			public string Code {get; set;}
			public string Seri {get; set;}
			public string Carrier {get; set;}
			public string Desc {get; set;}
			public string Url {get; set;}
			public string Name {get; set;}
			public int State {get; set;}
			
			/// <summary>
			/// Type code kept distinct from the other codes in this namespace.
			/// </summary>
			public static byte GetByteRegister() {
			return 80; }
			
			/// <summary>
			/// Every string property must be non-null, as BinaryWriter throws on null. RequestId 7,
			/// seven empty strings and State 1 give fifteen bytes: 7,0,0,0, then seven zero length
			/// bytes, then 1,0,0,0.
			/// </summary>
			public static byte[] Serialize(object obj){
				ExItemHistory _exItemHistory = (ExItemHistory)obj;
				using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {
					using(System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m)) {
						writer.Write (_exItemHistory.RequestId);
						writer.Write (_exItemHistory.Time);
						writer.Write (_exItemHistory.Code);
						writer.Write (_exItemHistory.Seri);
						writer.Write (_exItemHistory.Carrier);
						writer.Write (_exItemHistory.Desc);
						writer.Write (_exItemHistory.Url);
						writer.Write (_exItemHistory.Name);
						writer.Write (_exItemHistory.State);
					}
					// Taken after the writer is disposed, which flushes it; ToArray still works on
					// the closed stream.
					return m.ToArray();
				}
			}

			/// <summary>
			/// Throws EndOfStreamException on truncated input and ignores any bytes after State.
			/// </summary>
			public static object Deserialize(byte[] bytes) {
				ExItemHistory _exItemHistory = new ExItemHistory ();
				using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes)) {
					using (System.IO.BinaryReader reader = new System.IO.BinaryReader (m)) {
						_exItemHistory.RequestId = reader.ReadInt32();
						_exItemHistory.Time = reader.ReadString();
						_exItemHistory.Code = reader.ReadString();
						_exItemHistory.Seri = reader.ReadString();
						_exItemHistory.Carrier = reader.ReadString();
						_exItemHistory.Desc = reader.ReadString();
						_exItemHistory.Url = reader.ReadString();
						_exItemHistory.Name = reader.ReadString();
						_exItemHistory.State = reader.ReadInt32();
					}
				} 
				return _exItemHistory;
			}
			
			/// <summary>
			/// Used for logging; null fields print as empty text.
			/// </summary>
			public override string ToString () {
				return string.Format ("[ExItemHistory: RequestId={0}, Time={1}, Code={2}, Seri={3}, Carrier={4}, Desc={5}, Url={6}, Name={7}, State={8}]", RequestId, Time, Code, Seri, Carrier, Desc, Url, Name, State);
			}
		}
    }
}
