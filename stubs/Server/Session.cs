// Part of the game server stand-in: one client connection. It reads the client's operations on
// its own thread and writes responses and pushes in the Photon stand-in's frames.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;
using GameProtocol.Protocol;

namespace Server
{
    public partial class Session
    {
        private readonly GameServer server;
        private readonly TcpClient client;
        private readonly NetworkStream stream;

        public Session(GameServer server, TcpClient client)
        {
            this.server = server;
            this.client = client;
            stream = client.GetStream();
        }

        /// <summary>The account logged in on this connection, or null.</summary>
        public Account Account;

        public void Start()
        {
            new Thread(Receive) { IsBackground = true }.Start();
        }

        public void Close()
        {
            client.Close();
        }

        public void Respond(Dictionary<byte, object> parameters)
        {
            Send(Protocol.Response, parameters);
        }

        public void Push(MessageBase push)
        {
            Send(Protocol.Event, push.ToDictionary());
        }

        private void Send(byte kind, Dictionary<byte, object> parameters)
        {
            try
            {
                Protocol.WriteFrame(stream, kind, 0, 0, null, parameters);
            }
            catch (Exception)
            {
                Close();
            }
        }

        private void Receive()
        {
            try
            {
                byte kind, code;
                short returnCode;
                string message;
                Dictionary<byte, object> parameters;
                while (Protocol.ReadFrame(stream, out kind, out code, out returnCode, out message, out parameters))
                {
                    server.Handle(this, parameters);
                }
            }
            catch (Exception)
            {
            }
            server.Closed(this);
        }
    }
}
