/*
 * The connection to the game server, over the Photon client. Requests go out with
 * SendOperation; each response comes back to the DataListener whose hash code it carries as
 * SenderId, and each push goes to PushInvoker. Connection states are broadcast to the NETWORK
 * messengers: Connecting, Connected, Ready, Disconnect, Reconnected (with the LGI3 response of the
 * silent re-login that follows a reconnect), LostSession (that re-login failed) and Death (the
 * server could not be reached again). Everything arrives on the main thread, in the order the
 * server sent it, from a routine on MonoBehaviourHelper, except the responses and pushes of a
 * sequence code and the pushes of a sequence push code: each sequence hands them on from a thread of
 * its own, one after another in that order, so that a controller may wait inside its handler (the
 * table's animations) while the frames go on, and a sequence does not wait behind another's
 * handlers. The server address is set by DNSHelper (or SetServerHost) before StartNetwork.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ExitGames.Client.Photon;
using GameProtocol.LGI;
using GameProtocol.Protocol;
using Model.Broadcast;
using Model.Helper;
using Model.Invoker;
using Model.Listener;
using Network.Implementation;
using UnityEngine;
using Utilities;

namespace Network
{
    public static class NetworkConnector
    {
        private const string TAG = "NetworkConnector";

        /// <summary>
        /// Seconds between two attempts to reach the server again, and how many attempts are made
        /// before Death.
        /// </summary>
        private const float RECONNECT_DELAY = 2f;
        private const int RECONNECT_TIMES = 3;

        private static string serverHost = "127.0.0.1";
        private static int serverPort = 5055;
        private static string serverAppName = "Game";

        private static readonly PeerListener peerListener = new PeerListener();
        private static PhotonPeer peer;
        private static string peerAddress;
        private static ClientState state = ClientState.INIT;
        private static bool stopped;
        private static bool everReady;
        private static int failures;
        private static bool serviceRunning;

        private static readonly Dictionary<int, DataListener> listeners = new Dictionary<int, DataListener>();

        /// <summary>
        /// The sequence of each sequence code and sequence push code, and each sequence by its name.
        /// </summary>
        private static readonly Dictionary<string, BlockingCollection<KeyValuePair<DataListener, Dictionary<byte, object>>>> sequenceCodes = new Dictionary<string, BlockingCollection<KeyValuePair<DataListener, Dictionary<byte, object>>>>();
        private static readonly Dictionary<string, BlockingCollection<KeyValuePair<DataListener, Dictionary<byte, object>>>> sequencePushCodes = new Dictionary<string, BlockingCollection<KeyValuePair<DataListener, Dictionary<byte, object>>>>();
        private static readonly Dictionary<string, BlockingCollection<KeyValuePair<DataListener, Dictionary<byte, object>>>> sequences = new Dictionary<string, BlockingCollection<KeyValuePair<DataListener, Dictionary<byte, object>>>>();

        /// <summary>
        /// Responses (with their listener) and pushes (listener null) in arrival order.
        /// </summary>
        private static readonly Queue<KeyValuePair<DataListener, Dictionary<byte, object>>> incoming = new Queue<KeyValuePair<DataListener, Dictionary<byte, object>>>();

        public static void SetServerHost(string host, int port, string appName)
        {
            serverHost = host;
            serverPort = port;
            serverAppName = appName;
        }

        /// <summary>
        /// Connects to the server; on a connection to that server that is up already it only tells
        /// the messengers again that it is Ready (a scene that starts the network finds it started).
        /// </summary>
        public static void StartNetwork()
        {
            stopped = false;
            failures = 0;
            if (!serviceRunning)
            {
                serviceRunning = true;
                MonoBehaviourHelper.Instance.ExecuteIEnumerator(Service());
            }
            if (IsNetworkConnected() && state == ClientState.READY && peerAddress == serverHost + ":" + serverPort)
            {
                Broadcast(MessageType.Ready, null);
                return;
            }
            Connect();
        }

        public static void StopNetwork()
        {
            stopped = true;
            state = ClientState.DISCONNECT;
            if (peer != null)
            {
                peer.Disconnect();
                peer = null;
            }
        }

        public static bool IsNetworkConnected()
        {
            return peer != null && peer.PeerState == PeerStateValue.Connected;
        }

        public static void RegisterPhotonObject(Type type, byte code, SerializeMethod serialize, DeserializeMethod deserialize)
        {
            PhotonPeer.RegisterType(type, code, serialize, deserialize);
        }

        /// <summary>
        /// Responses and pushes whose CodeRun starts with requestCode are handed on from the thread of that sequence.
        /// </summary>
        public static void AddSequenceCode(string requestCode, string sequence = "")
        {
            sequenceCodes[requestCode] = Sequence(sequence);
        }

        /// <summary>
        /// Pushes (not responses) whose CodeRun starts with pushCode are handed on from the thread of that sequence too.
        /// </summary>
        public static void AddSequencePushCode(string pushCode, string sequence = "")
        {
            sequencePushCodes[pushCode] = Sequence(sequence);
        }

        private static BlockingCollection<KeyValuePair<DataListener, Dictionary<byte, object>>> Sequence(string name)
        {
            BlockingCollection<KeyValuePair<DataListener, Dictionary<byte, object>>> sequence;
            if (!sequences.TryGetValue(name, out sequence))
            {
                sequence = sequences[name] = new BlockingCollection<KeyValuePair<DataListener, Dictionary<byte, object>>>();
                new Thread(() => HandSequenceOn(sequence)) { IsBackground = true }.Start();
            }
            return sequence;
        }

        public static void SendOperation(MessageBase request, DataListener listener)
        {
            if (!IsNetworkConnected())
            {
                Logger.LogError(TAG, "not connected, " + request.CodeRun + " is not sent");
                return;
            }
            listeners[request.SenderId] = listener;
            Logger.Log(TAG, "send " + request.CodeRun);
            peer.OpCustom(0, request.ToDictionary(), true);
        }

        private static void Connect()
        {
            if (peer != null)
            {
                peer.Disconnect();
            }
            state = ClientState.CONNECTING;
            Broadcast(MessageType.Connecting, null);
            peer = new PhotonPeer(peerListener, ConnectionProtocol.Tcp);
            peerAddress = serverHost + ":" + serverPort;
            peer.Connect(peerAddress, serverAppName);
        }

        private static IEnumerator Service()
        {
            while (true)
            {
                if (peer != null)
                {
                    peer.Service();
                }
                HandIncomingOn();
                yield return null;
            }
        }

        private static void HandIncomingOn()
        {
            while (incoming.Count > 0)
            {
                KeyValuePair<DataListener, Dictionary<byte, object>> next = incoming.Dequeue();
                string coderun = (string)next.Value[(byte)ParameterCode.CodeRun];
                string code = sequenceCodes.Keys.FirstOrDefault(coderun.StartsWith);
                string pushCode = next.Key == null ? sequencePushCodes.Keys.FirstOrDefault(coderun.StartsWith) : null;
                if (code != null || pushCode != null)
                {
                    (code != null ? sequenceCodes[code] : sequencePushCodes[pushCode]).Add(next);
                }
                else
                {
                    HandOn(next);
                }
            }
        }

        private static void HandSequenceOn(BlockingCollection<KeyValuePair<DataListener, Dictionary<byte, object>>> sequence)
        {
            foreach (KeyValuePair<DataListener, Dictionary<byte, object>> next in sequence.GetConsumingEnumerable())
            {
                HandOn(next);
            }
        }

        private static void HandOn(KeyValuePair<DataListener, Dictionary<byte, object>> next)
        {
            string coderun = (string)next.Value[(byte)ParameterCode.CodeRun];
            try
            {
                if (next.Key != null)
                {
                    next.Key.OnResponse(coderun, next.Value);
                }
                else
                {
                    PushInvoker.Instance.Invoke(coderun, next.Value);
                }
            }
            catch (Exception e)
            {
                Logger.LogException(e);
            }
        }

        private static void OnConnected()
        {
            state = ClientState.CONNECTED;
            failures = 0;
            Broadcast(MessageType.Connected, null);
            if (everReady && !string.IsNullOrEmpty(ClientHelper.UserInfo.SESSION))
            {
                SendLGI3();
            }
            else
            {
                state = ClientState.READY;
                everReady = true;
                Broadcast(MessageType.Ready, null);
            }
        }

        private static void OnConnectionLost()
        {
            peer = null;
            listeners.Clear();
            if (stopped)
            {
                return;
            }
            if (state == ClientState.READY || state == ClientState.CONNECTED)
            {
                state = ClientState.DISCONNECT;
                Broadcast(MessageType.Disconnect, null);
            }
            else if (++failures >= RECONNECT_TIMES)
            {
                state = ClientState.DEATH;
                Broadcast(MessageType.Death, null);
                return;
            }
            MonoBehaviourHelper.Instance.ExecuteIEnumerator(ConnectLater());
        }

        private static IEnumerator ConnectLater()
        {
            yield return new WaitForSeconds(RECONNECT_DELAY);
            if (!stopped && peer == null)
            {
                Connect();
            }
        }

        /// <summary>
        /// Logs in again with the session of the lost connection.
        /// </summary>
        private static void SendLGI3()
        {
            DataListener listener = new DataListener(LGI3HandleResponse);
            SendOperation(new LGI3_Request
            {
                Username = ClientHelper.UserInfo.UNAME,
                Platform = ClientHelper.HardWare.PLATFORM,
                Session = ClientHelper.UserInfo.SESSION,
                SenderId = listener.GetHashCode()
            }, listener);
        }

        private static void LGI3HandleResponse(string coderun, Dictionary<byte, object> data)
        {
            LGI3_Response response = new LGI3_Response(data);
            state = ClientState.READY;
            if (response.ErrorCode == 0)
            {
                Broadcast(MessageType.Reconnected, response);
            }
            else
            {
                Broadcast(MessageType.LostSession, null);
            }
        }

        private static void Broadcast(MessageType type, object msg)
        {
            Logger.Log(TAG, type.ToString());
            BroadcastReceiver.Instance.Broadcast(MessageCode.NETWORK, type, msg);
        }

        private class PeerListener : IPhotonPeerListener
        {
            public void DebugReturn(DebugLevel level, string message)
            {
                Logger.Log(TAG, message);
            }

            public void OnOperationResponse(OperationResponse operationResponse)
            {
                Dictionary<byte, object> data = operationResponse.Parameters;
                DataListener listener;
                int senderId = Convert.ToInt32(data[(byte)ParameterCode.SenderId]);
                if (listeners.TryGetValue(senderId, out listener))
                {
                    listeners.Remove(senderId);
                    incoming.Enqueue(new KeyValuePair<DataListener, Dictionary<byte, object>>(listener, data));
                }
            }

            public void OnEvent(EventData eventData)
            {
                incoming.Enqueue(new KeyValuePair<DataListener, Dictionary<byte, object>>(null, eventData.Parameters));
            }

            public void OnStatusChanged(StatusCode statusCode)
            {
                if (statusCode == StatusCode.Connect)
                {
                    OnConnected();
                }
                else
                {
                    OnConnectionLost();
                }
            }
        }
    }
}
