/*
 * Holds one event's id, name, icon link and page link and converts it to and from bytes. Each
 * string is stored with a length prefix in the order EventId, EventName, IconUrl, EventUrl, and
 * Deserialize must read them in that same order.
 */
using System.Text;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PRX {
	/// <summary>
	/// Struct Event
	/// </summary>
	public class Event {
		public Event() {
		}

		public string EventId {
			get;
			set;
		}

		public string EventName {
			get;
			set;
		}

		public string IconUrl {
			get;
			set;
		}

		public string EventUrl {
			get;
			set;
		}

		public static byte GetByteRegister() {
			return 69;
		}

		/// <summary>
		/// Every property must be non-null, since BinaryWriter.Write(string) throws on null.
		/// </summary>
		public static byte[] Serialize(object obj){
			Event _event = (Event)obj;
			using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {
				using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m)) {
					writer.Write(_event.EventId);
					writer.Write(_event.EventName);
					writer.Write(_event.IconUrl);
					writer.Write(_event.EventUrl);
				}
				return m.ToArray();
			}
		}

		public static object Deserialize(byte[] bytes) {
			Event _event = new Event();
			using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes)) {
				using (System.IO.BinaryReader reader = new System.IO.BinaryReader(m)) {
					_event.EventId = reader.ReadString();
					_event.EventName = reader.ReadString();
					_event.IconUrl = reader.ReadString();
					_event.EventUrl = reader.ReadString();
				}
			} 
			return _event;
		}
        /// <summary>
        /// Builds JSON-like text for logging; string concatenation turns a null property into an
        /// empty value instead of failing.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("{EventId: \"" + this.EventId).Append("\", ");
            sb.Append("EventName: \"" + this.EventName).Append("\", ");
            sb.Append("IconUrl: \"" + this.IconUrl).Append("\", ");
            sb.Append("EventUrl: \"" + this.EventUrl +"\"}");
            return sb.ToString();
        }
	}
}
