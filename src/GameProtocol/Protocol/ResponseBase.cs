/*
 * Adds an error code and error text to MessageBase for responses, and defines a sample response
 * that carries a nested SampleObject with its own binary encoding. Every constructor passes its
 * arguments to MessageBase and then sets Flag to byte.MinValue, which is 0. SampleObject's
 * Serialize and Deserialize must stay in step: one writes Username as a length-prefixed string and
 * the other reads it back the same way.
 */
using Photon.SocketServer;
using System;
using System.Collections.Generic;
using Photon.SocketServer.Rpc;
using System.IO;

namespace GameProtocol.Protocol
{
    public class ResponseBase : MessageBase
    {
        public ResponseBase(IRpcProtocol rpcProtocol, OperationRequest operationRequest, SendParameters sendParameters) :
            base(rpcProtocol, operationRequest, sendParameters)
        {
            Flag = byte.MinValue;
        }

        public ResponseBase(IRpcProtocol rpcProtocol, OperationRequest operationRequest) :
            base(rpcProtocol, operationRequest)
        {
            Flag = byte.MinValue;
        }

        public ResponseBase(Dictionary<byte, object> dict)
            : base(dict)
        {
            Flag = byte.MinValue;
        }

        public ResponseBase()
            : base()
        {
            Flag = byte.MinValue;
        }

        /// <summary>
        /// Photon's DataMember ties each property to a parameter code. IsOptional lets a message
        /// without code 3 or 4 still map, and the property then keeps its default.
        /// </summary>
        [DataMember(Code = (byte)ParameterCode.ErrorCode, IsOptional = true)]
        public Int16 ErrorCode { get; set; }

        [DataMember(Code = (byte)ParameterCode.ErrorMsg, IsOptional = true)]
        public String ErrorMsg { get; set; }
    }
    public class SamepleResponseMessage : ResponseBase
    {
        public SamepleResponseMessage(IRpcProtocol rpcProtocol, OperationRequest operationRequest) : base(rpcProtocol, operationRequest)
        {
            Flag = byte.MinValue;
        }

        public SamepleResponseMessage(Dictionary<byte, object> dict) : base(dict)
        {
            Flag = byte.MinValue;
        }

        public SamepleResponseMessage() : base()
        {
            Flag = byte.MinValue;
        }
        public class SampleObject : MessageParameter
        {
            public SampleObject()
            {

            }

            public String Username { get; set; }
            /// <summary>
            /// Casts obj to SampleObject, so any other type throws InvalidCastException, and a null
            /// Username makes BinaryWriter.Write throw. ToArray runs after the writer is disposed,
            /// which has already flushed its bytes into the stream.
            /// </summary>
            public static Byte[] Serialize(Object obj)
            {
                var r = (SampleObject)obj;

                using (var stream = new MemoryStream())
                {
                    using (var bw = new BinaryWriter(stream))
                    {
                        bw.Write(r.Username);
                    }
                    return stream.ToArray();
                }
            }

            public static Object Deserialize(Byte[] bytes)
            {
                var r = new SampleObject();
                using (var stream = new MemoryStream(bytes))
                {
                    using (var br = new BinaryReader(stream))
                    {
                        r.Username = br.ReadString();
                    }
                }
                return r;
            }
        }
    }
}
