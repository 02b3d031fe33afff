/*
 * Defines two responses, "EVN7" and "EVN8", that both expose a News array of the nested
 * EVN7_Response.New type. Each response sets its CodeRun in both constructors.
 */
using System;
using System.Collections.Generic;
using GameProtocol.Protocol;

namespace GameProtocol.EVN
{
    public class EVN7_Response : ResponseBase
    {
        public EVN7_Response()
        {
            CodeRun = "EVN7";
        }

        public EVN7_Response(Dictionary<Byte, Object> data)
            : base(data)
        {
            // This runs after base(data), so the code stays "EVN7" whatever the base constructor
            // sets.
            CodeRun = "EVN7";
        }

        [CustomMemberAttribute(Name = "News")]
        public New[] News { get; set; }

        /// <summary>
        /// EVN8_Response also uses this type, so adding, removing or renaming a property here
        /// changes the shape of both responses.
        /// </summary>
        public class New
        {
            public New() { }
            public string NewId { get; set; }
            public string Title { get; set; }
            public bool State { get; set; }
            public string Url { get; set; }
        }
    }

    public class EVN8_Response : ResponseBase
    {
        public EVN8_Response()
        {
            CodeRun = "EVN8";
        }

        public EVN8_Response(Dictionary<Byte, Object> data)
            : base(data) {
            CodeRun = "EVN8";
        }

        [CustomMemberAttribute(Name = "News")]
        public EVN7_Response.New[] News { get; set; }
    }
}
