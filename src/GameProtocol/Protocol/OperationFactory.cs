/*
 * Builds a message object from a byte-keyed dictionary by reflection, matching each DataMember
 * Code to a key.
 */
using System.Reflection;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;

namespace GameProtocol.Protocol
{
    public class OperationFactory
    {
        public OperationFactory()
        {
        }

        /// <summary>
        /// T needs a public parameterless constructor. For example, ACC0_Response built from {17:
        /// "A", 18: 500L} gets FullName "A" and GoldCash 500, and its other properties keep their
        /// defaults.
        /// </summary>
        public static T FromOperationResponse<T>(Dictionary<byte, object> data)
            where T : MessageBase, new()
        {
            // Only public instance properties are considered; static or non-public ones are never
            // filled.
            var properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            var _data = data;
            T ret = new T();
            foreach (var property in properties)
            {
                //Check to ignore ResponseBase property
                var attrs = (DataMember[])property.GetCustomAttributes(typeof(DataMember), false);
                if (attrs.Length == 0)
                    continue;
                var attr = attrs[0];
                byte key = attr.Code;
                // A missing key leaves the property at its default (null or 0), even when
                // IsOptional is false.
                if (!_data.ContainsKey(key))
                    continue;
                // Each DataMember property needs a public setter, because GetSetMethod returns
                // only a public one.
                property.GetSetMethod().Invoke(ret, new object[] { _data[key] });
            }
            return ret;
        }
    }
}
