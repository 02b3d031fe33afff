// Stand-in for the Photon client library's peer (ExitGames.Client.Photon.PhotonPeer): a TCP
// connection to "host:port" that sends operations and receives operation responses and events in
// the frames of Protocol. A reader thread queues what arrives; Service() hands it to the listener
// on the calling thread.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol
    {
        Tcp
    }

    public enum StatusCode
    {
        Connect,
        Disconnect,
        ExceptionOnConnect,
        DisconnectByServer
    }

    public enum PeerStateValue
    {
        Disconnected,
        Connecting,
        Connected
    }

    public enum DebugLevel
    {
        ERROR,
        WARNING,
        INFO
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);

        void OnOperationResponse(OperationResponse operationResponse);

        void OnStatusChanged(StatusCode statusCode);

        void OnEvent(EventData eventData);
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;
    }

    public class PhotonPeer
    {
        private readonly IPhotonPeerListener listener;
        private readonly Queue<Action> incoming = new Queue<Action>();
        private TcpClient client;
        private NetworkStream stream;

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocol)
        {
            this.listener = listener;
        }

        public PeerStateValue PeerState { get; private set; }

        public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
        {
            return Protocol.Register(customType, code, serializeMethod, constructor);
        }

        /// <summary>
        /// Starts connecting to "host:port"; StatusCode.Connect or ExceptionOnConnect follows in Service().
        /// </summary>
        public bool Connect(string serverAddress, string applicationName)
        {
            if (PeerState != PeerStateValue.Disconnected)
            {
                return false;
            }
            PeerState = PeerStateValue.Connecting;
            int colon = serverAddress.LastIndexOf(':');
            string host = serverAddress.Substring(0, colon);
            int port = int.Parse(serverAddress.Substring(colon + 1));
            TcpClient tcp = new TcpClient();
            client = tcp;
            new Thread(() => Receive(tcp, host, port)) { IsBackground = true }.Start();
            return true;
        }

        public void Disconnect()
        {
            TcpClient tcp = client;
            client = null;
            stream = null;
            if (tcp != null && PeerState != PeerStateValue.Disconnected)
            {
                PeerState = PeerStateValue.Disconnected;
                tcp.Close();
                Enqueue(() => listener.OnStatusChanged(StatusCode.Disconnect));
            }
        }

        public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            NetworkStream current = stream;
            if (PeerState != PeerStateValue.Connected || current == null)
            {
                return false;
            }
            try
            {
                Protocol.WriteFrame(current, Protocol.Operation, customOpCode, 0, null, customOpParameters);
                return true;
            }
            catch (Exception e)
            {
                listener.DebugReturn(DebugLevel.ERROR, "Photon: send failed: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Hands everything received so far to the listener, on the calling thread.
        /// </summary>
        public void Service()
        {
            while (true)
            {
                Action next;
                lock (incoming)
                {
                    if (incoming.Count == 0)
                    {
                        return;
                    }
                    next = incoming.Dequeue();
                }
                next();
            }
        }

        private void Enqueue(Action action)
        {
            lock (incoming)
            {
                incoming.Enqueue(action);
            }
        }

        private void Receive(TcpClient tcp, string host, int port)
        {
            NetworkStream network;
            try
            {
                tcp.Connect(host, port);
                network = tcp.GetStream();
            }
            catch (Exception)
            {
                Enqueue(() =>
                {
                    if (client == tcp)
                    {
                        client = null;
                        PeerState = PeerStateValue.Disconnected;
                        listener.OnStatusChanged(StatusCode.ExceptionOnConnect);
                    }
                });
                return;
            }
            Enqueue(() =>
            {
                if (client == tcp)
                {
                    stream = network;
                    PeerState = PeerStateValue.Connected;
                    listener.OnStatusChanged(StatusCode.Connect);
                }
            });
            try
            {
                byte kind, code;
                short returnCode;
                string message;
                Dictionary<byte, object> parameters;
                while (Protocol.ReadFrame(network, out kind, out code, out returnCode, out message, out parameters))
                {
                    if (kind == Protocol.Response)
                    {
                        OperationResponse response = new OperationResponse { OperationCode = code, ReturnCode = returnCode, DebugMessage = message, Parameters = parameters };
                        Enqueue(() => { if (client == tcp) listener.OnOperationResponse(response); });
                    }
                    else if (kind == Protocol.Event)
                    {
                        EventData data = new EventData { Code = code, Parameters = parameters };
                        Enqueue(() => { if (client == tcp) listener.OnEvent(data); });
                    }
                }
            }
            catch (Exception)
            {
            }
            Enqueue(() =>
            {
                if (client == tcp)
                {
                    client = null;
                    stream = null;
                    PeerState = PeerStateValue.Disconnected;
                    listener.OnStatusChanged(StatusCode.DisconnectByServer);
                }
            });
        }
    }
}
