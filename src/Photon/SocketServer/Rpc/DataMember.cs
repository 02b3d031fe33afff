/*
 * Attribute that marks a protocol property with a byte Code. FromOperationResponse reads Code as
 * the dictionary key and does not read Name or IsOptional.
 */
using System;

namespace Photon.SocketServer.Rpc
{
    /// <summary>
    /// Allowed only on properties, and at most once on each property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class DataMember : Attribute
    {
        public DataMember()
        {
        }

        public string Name
        {
            get;
            set;
        }
        public bool IsOptional
        {
            get;
            set;
        }
        public byte Code
        {
            get;
            set;
        }
    }
}
