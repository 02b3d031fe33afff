/*
 * Marks a message property that travels by Name inside the JsonContent parameter instead of under
 * a parameter code of its own.
 */
using System;

namespace GameProtocol.Protocol
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class CustomMemberAttribute : Attribute
    {
        public CustomMemberAttribute()
        {
        }

        public string Name
        {
            get;
            set;
        }
    }
}
