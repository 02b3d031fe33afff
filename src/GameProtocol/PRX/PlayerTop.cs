/*
 * Holds one player's entry in a top list and converts it to and from bytes with BinaryWriter and
 * BinaryReader. Serialize and Deserialize handle the same eight fields in the same order, so the
 * two methods must change together.
 */
using System;
using System.IO;
using GameProtocol.Protocol;
using Photon.SocketServer.Rpc;

namespace GameProtocol.PRX
{
	public class PlayerTop
	{
		 public PlayerTop(){
		}
		 public String Username {get; set;}
		 public long CashSilver {get; set;}
		 public String Avatar {get; set;}
		 public Int32 State {get; set;}
		 public long WCash {get; set;}
		 public String GameId {get; set;}
		 public String TableId {get; set;}
		 public long CashGold {get; set;}
		 public string DisplayName {get; set;}

		public static byte GetByteRegister() {
			return 84;
		}

		/// <summary>
		/// Casts obj to PlayerTop, so an object of another type throws InvalidCastException. Each
		/// string is written as a 7-bit-encoded length followed by its UTF-8 bytes, so a Username
		/// of "ab" takes 3 bytes. A null string property makes Write throw ArgumentNullException.
		/// </summary>
		public static byte[] Serialize(object obj) {
			PlayerTop customType = (PlayerTop)obj;
			using (MemoryStream m = new MemoryStream()) 
			using (BinaryWriter writer = new BinaryWriter(m)) {
				    writer.Write(customType.Username);
				    writer.Write(customType.CashSilver);
				    writer.Write(customType.Avatar);
				    writer.Write(customType.State);
				    writer.Write(customType.WCash);
				    writer.Write(customType.GameId);
				    writer.Write(customType.TableId);
				    writer.Write(customType.DisplayName);

				return m.ToArray();
			}
		}

		/// <summary>
		/// Reads the fields back in the order Serialize wrote them. A buffer that is too short
		/// throws EndOfStreamException, and any trailing bytes are left unread.
		/// </summary>
		public static object Deserialize(byte[] bytes) {
			PlayerTop customType = new PlayerTop();
			using (MemoryStream m = new MemoryStream(bytes)) 
			using (BinaryReader reader = new BinaryReader(m)) {
				customType.Username=reader.ReadString();
				customType.CashSilver=reader.ReadInt64();
				customType.Avatar=reader.ReadString();
				customType.State=reader.ReadInt32();
				customType.WCash=reader.ReadInt64();
				customType.GameId=reader.ReadString();
				customType.TableId=reader.ReadString();
				customType.DisplayName = reader.ReadString();
			}
			return customType;
		}

		public override string ToString ()
		{
			return string.Format ("[PlayerTop: Username={0}, CashSilver={1}, Avatar={2}, State={3}, WCash={4}, GameId={5}, TableId={6}, CashGold={7}, DisplayName={8}]", Username, CashSilver, Avatar, State, WCash, GameId, TableId, CashGold, DisplayName);
		}
	}
}
