// Stand-in for the Photon client library's wire protocol (ExitGames.Client.Photon): the
// type-tagged serializer of parameter dictionaries, with the custom types registered through
// PhotonPeer.RegisterType, and the length-prefixed frames that carry operations, operation
// responses and events over TCP. The game server stand-in uses the same class.
using System;
using System.Collections.Generic;
using System.IO;

namespace ExitGames.Client.Photon
{
    public delegate byte[] SerializeMethod(object customObject);

    public delegate object DeserializeMethod(byte[] serializedCustomObject);

    public static class Protocol
    {
        /// <summary>Frame kinds.</summary>
        public const byte Operation = 1, Response = 2, Event = 3;

        private const byte Null = 0, Bool = 1, Byte = 2, Short = 3, Int = 4, Long = 5, Float = 6, Double = 7,
            String = 8, ByteArray = 9, Array = 10, Dictionary = 11, Custom = 12, ObjectArray = 13;

        private static readonly Dictionary<Type, KeyValuePair<byte, SerializeMethod>> Writers = new Dictionary<Type, KeyValuePair<byte, SerializeMethod>>();
        private static readonly Dictionary<byte, KeyValuePair<Type, DeserializeMethod>> Readers = new Dictionary<byte, KeyValuePair<Type, DeserializeMethod>>();

        internal static bool Register(Type type, byte code, SerializeMethod serialize, DeserializeMethod deserialize)
        {
            lock (Writers)
            {
                if (Readers.ContainsKey(code) && Readers[code].Key != type)
                {
                    return false;
                }
                Writers[type] = new KeyValuePair<byte, SerializeMethod>(code, serialize);
                Readers[code] = new KeyValuePair<Type, DeserializeMethod>(type, deserialize);
                return true;
            }
        }

        /// <summary>Writes one frame: its length, kind, code, return code, debug message and parameters.</summary>
        public static void WriteFrame(Stream stream, byte kind, byte code, short returnCode, string debugMessage, Dictionary<byte, object> parameters)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(body);
            writer.Write(kind);
            writer.Write(code);
            writer.Write(returnCode);
            Write(writer, debugMessage);
            Write(writer, parameters ?? new Dictionary<byte, object>());
            byte[] length = BitConverter.GetBytes((int)body.Length);
            lock (stream)
            {
                stream.Write(length, 0, 4);
                stream.Write(body.GetBuffer(), 0, (int)body.Length);
                stream.Flush();
            }
        }

        /// <summary>Reads one frame; false at the end of the stream.</summary>
        public static bool ReadFrame(Stream stream, out byte kind, out byte code, out short returnCode, out string debugMessage, out Dictionary<byte, object> parameters)
        {
            kind = code = 0;
            returnCode = 0;
            debugMessage = null;
            parameters = null;
            byte[] length = ReadExactly(stream, 4);
            if (length == null)
            {
                return false;
            }
            byte[] body = ReadExactly(stream, BitConverter.ToInt32(length, 0));
            if (body == null)
            {
                return false;
            }
            BinaryReader reader = new BinaryReader(new MemoryStream(body));
            kind = reader.ReadByte();
            code = reader.ReadByte();
            returnCode = reader.ReadInt16();
            debugMessage = (string)Read(reader);
            parameters = (Dictionary<byte, object>)Read(reader);
            return true;
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return null;
                }
                read += n;
            }
            return buffer;
        }

        public static byte[] Serialize(object value)
        {
            MemoryStream memory = new MemoryStream();
            Write(new BinaryWriter(memory), value);
            return memory.ToArray();
        }

        public static object Deserialize(byte[] bytes)
        {
            return Read(new BinaryReader(new MemoryStream(bytes)));
        }

        private static void Write(BinaryWriter writer, object value)
        {
            if (value == null)
            {
                writer.Write(Null);
                return;
            }
            Type type = value.GetType();
            if (value is byte[])
            {
                writer.Write(ByteArray);
                writer.Write(((byte[])value).Length);
                writer.Write((byte[])value);
            }
            else if (value is Dictionary<byte, object>)
            {
                Dictionary<byte, object> dictionary = (Dictionary<byte, object>)value;
                writer.Write(Dictionary);
                writer.Write(dictionary.Count);
                foreach (KeyValuePair<byte, object> pair in dictionary)
                {
                    writer.Write(pair.Key);
                    Write(writer, pair.Value);
                }
            }
            else if (type == typeof(object[]))
            {
                object[] items = (object[])value;
                writer.Write(ObjectArray);
                writer.Write(items.Length);
                foreach (object item in items)
                {
                    Write(writer, item);
                }
            }
            else if (type.IsArray)
            {
                System.Array items = (System.Array)value;
                writer.Write(Array);
                WriteType(writer, type.GetElementType());
                writer.Write(items.Length);
                foreach (object item in items)
                {
                    Write(writer, item);
                }
            }
            else if (type.IsEnum)
            {
                Write(writer, Convert.ChangeType(value, Enum.GetUnderlyingType(type)));
            }
            else
            {
                WriteType(writer, type);
                switch (Type.GetTypeCode(type))
                {
                    case TypeCode.Boolean: writer.Write((bool)value); break;
                    case TypeCode.Byte: writer.Write((byte)value); break;
                    case TypeCode.Int16: writer.Write((short)value); break;
                    case TypeCode.Int32: writer.Write((int)value); break;
                    case TypeCode.Int64: writer.Write((long)value); break;
                    case TypeCode.Single: writer.Write((float)value); break;
                    case TypeCode.Double: writer.Write((double)value); break;
                    case TypeCode.String: writer.Write((string)value); break;
                    default:
                        byte[] bytes = Writers[type].Value(value);
                        writer.Write(bytes.Length);
                        writer.Write(bytes);
                        break;
                }
            }
        }

        private static void WriteType(BinaryWriter writer, Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: writer.Write(Bool); return;
                case TypeCode.Byte: writer.Write(Byte); return;
                case TypeCode.Int16: writer.Write(Short); return;
                case TypeCode.Int32: writer.Write(Int); return;
                case TypeCode.Int64: writer.Write(Long); return;
                case TypeCode.Single: writer.Write(Float); return;
                case TypeCode.Double: writer.Write(Double); return;
                case TypeCode.String: writer.Write(String); return;
            }
            KeyValuePair<byte, SerializeMethod> custom;
            lock (Writers)
            {
                if (!Writers.TryGetValue(type, out custom))
                {
                    throw new InvalidOperationException("Photon: type " + type.FullName + " is not registered");
                }
            }
            writer.Write(Custom);
            writer.Write(custom.Key);
        }

        private static object Read(BinaryReader reader)
        {
            byte tag = reader.ReadByte();
            switch (tag)
            {
                case Null: return null;
                case ByteArray: return reader.ReadBytes(reader.ReadInt32());
                case Dictionary:
                    Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
                    for (int count = reader.ReadInt32(); count > 0; count--)
                    {
                        byte key = reader.ReadByte();
                        dictionary[key] = Read(reader);
                    }
                    return dictionary;
                case ObjectArray:
                    object[] objects = new object[reader.ReadInt32()];
                    for (int i = 0; i < objects.Length; i++)
                    {
                        objects[i] = Read(reader);
                    }
                    return objects;
                case Array:
                    Type element = ReadType(reader);
                    System.Array items = System.Array.CreateInstance(element, reader.ReadInt32());
                    for (int i = 0; i < items.Length; i++)
                    {
                        items.SetValue(Read(reader), i);
                    }
                    return items;
            }
            return ReadValue(reader, tag);
        }

        private static object ReadValue(BinaryReader reader, byte tag)
        {
            switch (tag)
            {
                case Bool: return reader.ReadBoolean();
                case Byte: return reader.ReadByte();
                case Short: return reader.ReadInt16();
                case Int: return reader.ReadInt32();
                case Long: return reader.ReadInt64();
                case Float: return reader.ReadSingle();
                case Double: return reader.ReadDouble();
                case String: return reader.ReadString();
                case Custom:
                    DeserializeMethod deserialize = Reader(reader.ReadByte()).Value;
                    return deserialize(reader.ReadBytes(reader.ReadInt32()));
            }
            throw new InvalidDataException("Photon: unknown type tag " + tag);
        }

        private static Type ReadType(BinaryReader reader)
        {
            byte tag = reader.ReadByte();
            switch (tag)
            {
                case Bool: return typeof(bool);
                case Byte: return typeof(byte);
                case Short: return typeof(short);
                case Int: return typeof(int);
                case Long: return typeof(long);
                case Float: return typeof(float);
                case Double: return typeof(double);
                case String: return typeof(string);
                case Custom: return Reader(reader.ReadByte()).Key;
            }
            throw new InvalidDataException("Photon: unknown array type tag " + tag);
        }

        private static KeyValuePair<Type, DeserializeMethod> Reader(byte code)
        {
            lock (Writers)
            {
                KeyValuePair<Type, DeserializeMethod> custom;
                if (!Readers.TryGetValue(code, out custom))
                {
                    throw new InvalidDataException("Photon: custom type " + code + " is not registered");
                }
                return custom;
            }
        }
    }
}
