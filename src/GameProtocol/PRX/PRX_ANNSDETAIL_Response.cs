/*
 * Response for code PRX105 that returns an array of Talking entries under the Talkings key.
 * Talking is nested here and converts itself to and from bytes as three length-prefixed strings,
 * Uname, Message and DisplayName, written and read in that order.
 */
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using GameProtocol.Protocol;

namespace GameProtocol.PRX
{
    /// <summary>
    /// Announcement detail.
    /// 
    /// CODE: PRX105
    /// </summary>
    public class PRX_ANNSDETAIL_Response : ResponseBase

    {
        /// <summary>
        /// Request to get PRX_ANNSDETAIL
        /// </summary>
        public PRX_ANNSDETAIL_Response()
        {
            CodeRun = "PRX105";
        }

        /// <summary>
        /// Response PRX_ANNSDETAIL client run
        /// </summary>
        /// <param name="data"></param>
        public PRX_ANNSDETAIL_Response(Dictionary<byte, object> data) : base(data)
        {
            CodeRun = "PRX105";
        }
        [DataMember(Code = (byte)ParameterCode.Talkings, IsOptional = false)]
		public Talking[] Talkings { get; set; }
        
        		public class Talking {
			public Talking() {
			}
			
			public string Uname {get; set;}
			public string Message {get; set;}
			public string DisplayName {get; set;}
			
			/// <summary>
			/// Differs from every other type code in this namespace.
			/// </summary>
			public static byte GetByteRegister() {
			return 108; }
			
			/// <summary>
			/// All three strings must be non-null; Uname "u", Message "" and DisplayName "d" give
			/// five bytes: 1,'u', 0, 1,'d'.
			/// </summary>
			public static byte[] Serialize(object obj){
				Talking _talking = (Talking)obj;
				using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {
					using(System.IO.BinaryWriter writer = new System.IO.BinaryWriter(m)) {
						writer.Write (_talking.Uname);
						writer.Write (_talking.Message);
						writer.Write (_talking.DisplayName);
					}
					return m.ToArray();
				}
			}

			/// <summary>
			/// Input shorter than three complete strings throws EndOfStreamException.
			/// </summary>
			public static object Deserialize(byte[] bytes) {
				Talking _talking = new Talking ();
				using (System.IO.MemoryStream m = new System.IO.MemoryStream(bytes)) {
					using (System.IO.BinaryReader reader = new System.IO.BinaryReader (m)) {
						_talking.Uname = reader.ReadString();
						_talking.Message = reader.ReadString();
						_talking.DisplayName = reader.ReadString();
					}
				} 
				return _talking;
			}
			
			/// <summary>
			/// Used for logging; a null field prints as empty text.
			/// </summary>
			public override string ToString () {
				return string.Format ("[Talking: Uname={0}, Message={1}, DisplayName={2}]", Uname, Message, DisplayName);
			}
		}
    }
}
