/*
 * Defines TransString, a message whose format text is resolved for a language only when it is
 * shown, and a sample push message with nested player and member records. Translate sends the
 * format through ITranslator.Translator.Loc and then fills its placeholders. Any TransString
 * arguments are translated in the same language first.
 */
using System;
using System.Collections.Generic;
using Photon.SocketServer;
using Photon.SocketServer.Rpc;

namespace GameProtocol.Protocol
{
    public sealed class TransString
    {
        public readonly String Format;
        public readonly Object[] Parameters;
        public TransString(String format = "")
        {
            this.Format = format;
            this.Parameters = null;
        }

        public TransString(String format, params object[] parameters)
        {
            this.Format = format;
            this.Parameters = parameters;
        }

        public String Translate(string langue)
        {
            var fmt = ITranslator.Translator.Loc(this.Format, langue);
            // With no arguments the translated text is returned unformatted, so braces in it are
            // never read as placeholders.
            if (this.Parameters == null || this.Parameters.Length == 0)
            {
                return fmt;
            }
            // Arguments go into a new array, so the readonly Parameters keep their TransString
            // values for the next language. Example: for format "{0} won" with a nested
            // TransString, the nested text is translated first and then put in at {0}.
            object[] parameters = new object[Parameters.Length];
            for (int i = 0; i < parameters.Length; ++i)
            {
                if (Parameters[i] is TransString)
                {
                    parameters[i] = ((TransString)Parameters[i]).Translate(langue);
                }
                else
                {
                    parameters[i] = Parameters[i];
                }
            }
            return String.Format(fmt, parameters);
        }

        /// <summary>
        /// Lets a plain string be passed wherever a TransString is expected; the result has no
        /// arguments.
        /// </summary>
        public static implicit operator TransString(String format)
        {
            return new TransString(format);
        }
    }


    public class SamplePushMessage : ResponseBase
    {
        public SamplePushMessage()
        {
            CodeRun = "SameplePushMessage";
        }

        public SamplePushMessage(Dictionary<byte, object> dict)
            : base(dict)
        {
            CodeRun = "SameplePushMessage";
        }

        [CustomMember(Name = "Is")]
        public Int32[] Samples { get; set; }
        [CustomMember(Name = "Ps")]
        public Player[] Players { get; set; }


        public class Player
        {
            public Player() { }
            public String Username { get; set; }
            public Int32 Card { get; set; }
            public Member[] Member { get; set; }

        }

        public class Member
        {
            public Member() { }
            public String member1 { get; set; }
            public Int32 member2 { get; set; }

        }
    }
}
