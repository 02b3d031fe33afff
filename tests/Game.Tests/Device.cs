using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using GameProtocol.LGI;
using GameProtocol.Protocol;
using Xunit;
using ParameterCode = GameProtocol.Protocol.ParameterCode;

namespace Game.Tests
{
    /// <summary>A second device: its own connection, logged in as another account; it keeps the pushes it gets.</summary>
    public sealed class Device : IPhotonPeerListener, IDisposable
    {
        private readonly PhotonPeer peer;
        private readonly Dictionary<int, Dictionary<byte, object>> responses = new Dictionary<int, Dictionary<byte, object>>();
        private bool connected;
        private int nextId = 1;

        public readonly List<Dictionary<byte, object>> Events = new List<Dictionary<byte, object>>();

        public Device(string username, string password = "secret01")
        {
            peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
            peer.Connect("127.0.0.1:" + World.Server.Port, "Game");
            Assert.True(World.RunUntil(() => { peer.Service(); return connected; }));
            Assert.Equal(0, Send(new LGI0_Request { Username = username, Password = password }, d => new LGI0_Response(d)).ErrorCode);
        }

        public T Send<T>(MessageBase request, Func<Dictionary<byte, object>, T> read)
        {
            int id = request.SenderId = nextId++;
            peer.OpCustom(0, request.ToDictionary(), true);
            Assert.True(World.RunUntil(() => { peer.Service(); return responses.ContainsKey(id); }));
            return read(responses[id]);
        }

        /// <summary>How many pushes of that code came so far.</summary>
        public int Pushes(string code)
        {
            peer.Service();
            return Events.Count(e => (string)e[(byte)ParameterCode.CodeRun] == code);
        }

        /// <summary>The first push of that code (waiting for it).</summary>
        public Dictionary<byte, object> WaitEvent(string code)
        {
            Func<Dictionary<byte, object>> find = () => Events.FirstOrDefault(e => (string)e[(byte)ParameterCode.CodeRun] == code);
            Assert.True(World.RunUntil(() => { peer.Service(); return find() != null; }));
            return find();
        }

        public void Dispose()
        {
            peer.Disconnect();
        }

        public void DebugReturn(DebugLevel level, string message)
        {
        }

        public void OnOperationResponse(OperationResponse operationResponse)
        {
            responses[Convert.ToInt32(operationResponse.Parameters[(byte)ParameterCode.SenderId])] = operationResponse.Parameters;
        }

        public void OnStatusChanged(StatusCode statusCode)
        {
            connected = statusCode == StatusCode.Connect;
        }

        public void OnEvent(EventData eventData)
        {
            Events.Add(eventData.Parameters);
        }
    }
}
