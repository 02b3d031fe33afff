/*
 * Base of every protocol message. A message travels as a byte-keyed parameter dictionary: CodeRun
 * under key 1, SenderId under key 2, each [DataMember] property under its Code (ErrorCode 3 and
 * ErrorMsg 4 are ResponseBase's), and the [CustomMember] properties together as one JSON object
 * under JsonContent (key 6), each under its Name. The dictionary constructor reads that form and
 * ToDictionary writes it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.Protocol
{
    public class MessageBase
    {
        public MessageBase()
        {
        }

        /// <summary>
        /// Fills the message from a received parameter dictionary. A key that is not there leaves
        /// its property at the default; a number of another width is converted to the property's.
        /// </summary>
        public MessageBase(Dictionary<byte, object> data)
        {
            object value;
            if (data.TryGetValue((byte)ParameterCode.CodeRun, out value))
            {
                CodeRun = (string)value;
            }
            if (data.TryGetValue((byte)ParameterCode.SenderId, out value))
            {
                SenderId = Convert.ToInt32(value);
            }
            JObject content = null;
            if (data.TryGetValue((byte)ParameterCode.JsonContent, out value) && value is string)
            {
                content = JObject.Parse((string)value);
            }
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanWrite)
                {
                    continue;
                }
                DataMember member = property.GetCustomAttribute<DataMember>();
                CustomMemberAttribute custom = property.GetCustomAttribute<CustomMemberAttribute>();
                if (member != null && data.TryGetValue(member.Code, out value))
                {
                    property.SetValue(this, ToType(value, property.PropertyType));
                }
                else if (custom != null && content != null && content[custom.Name] != null)
                {
                    property.SetValue(this, content[custom.Name].ToObject(property.PropertyType));
                }
            }
        }

        public MessageBase(IRpcProtocol rpcProtocol, OperationRequest operationRequest)
        {
            throw new InvalidOperationException("This method only available on server side\n Use MessageBase(Dictionary) instead!");
        }

        public MessageBase(IRpcProtocol rpcProtocol, OperationRequest operationRequest, SendParameters sendParameters)
        {
            throw new InvalidOperationException("This method only available on server side\n Use MessageBase(Dictionary) instead!");
        }

        public string CodeRun { get; set; }

        /// <summary>
        /// The hash code of the listener that waits for the response; the response carries it back.
        /// </summary>
        public int SenderId { get; set; }

        public byte Flag { get; set; }

        public SendParameters SendParameters { get; set; }

        /// <summary>
        /// The parameter dictionary that is sent; null properties are left out.
        /// </summary>
        public Dictionary<byte, object> ToDictionary()
        {
            Dictionary<byte, object> data = new Dictionary<byte, object>();
            data[(byte)ParameterCode.CodeRun] = CodeRun;
            data[(byte)ParameterCode.SenderId] = SenderId;
            JObject content = new JObject();
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                DataMember member = property.GetCustomAttribute<DataMember>();
                CustomMemberAttribute custom = property.GetCustomAttribute<CustomMemberAttribute>();
                object value = property.CanRead ? property.GetValue(this) : null;
                if (value == null)
                {
                    continue;
                }
                if (member != null)
                {
                    data[member.Code] = value;
                }
                else if (custom != null)
                {
                    content[custom.Name] = JToken.FromObject(value);
                }
            }
            if (content.Count > 0)
            {
                data[(byte)ParameterCode.JsonContent] = content.ToString(Newtonsoft.Json.Formatting.None);
            }
            return data;
        }

        private static object ToType(object value, System.Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsArray && value is Array)
            {
                Array source = (Array)value;
                Array result = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    result.SetValue(ToType(source.GetValue(i), type.GetElementType()), i);
                }
                return result;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, value);
            }
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type);
        }
    }
}
