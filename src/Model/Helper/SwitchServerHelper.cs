/*
 * Sends a stake level's table-list request (SBI1) to the game server that hosts the level: each
 * level names its server (host, port and server name, from SBI0.V2). When that server is the one
 * in use, or none is named yet (no level was opened), the request just goes; otherwise the
 * connection moves there first (NetworkConnector connects anew and logs in again with the
 * session), and the request goes once it is up. The server in use is the one set last:
 * DNSHelper's at start, then each one switched to. A request still waiting is dropped when a
 * newer one comes, or when the view that asked is destroyed.
 */
using System;
using System.Collections;
using GameProtocol.SBI;
using Model.Interface;
using Model.Listener;
using Network;
using UnityEngine;
using Utilities;

namespace Model.Helper
{
    public class SwitchServerHelper
    {
        /// <summary>
        /// Tag for trace log.
        /// </summary>
        public static readonly string TAG = "SwitchServerHelper";

        /// <summary>
        /// Singleton instance of SwitchServerHelper.
        /// </summary>
        private static SwitchServerHelper instance = null;

        /// <summary>
        /// The server in use: the address set last on NetworkConnector.
        /// </summary>
        private string host;
        private int port;
        private string serverName;

        /// <summary>
        /// Counts the requests that had to wait for a connection; a waiting request whose number is
        /// no longer the last one is dropped.
        /// </summary>
        private int waitingNumber;
        private bool isWaiting;

        public static SwitchServerHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SwitchServerHelper();
                }
                return instance;
            }
        }

        private SwitchServerHelper()
        {
            OnServerHostSet(DNSHelper.HOST, DNSHelper.PORT, DNSHelper.APP_NAME);
        }

        /// <summary>
        /// Records that NetworkConnector now connects to this server.
        /// </summary>
        internal void OnServerHostSet(string host, int port, string serverName)
        {
            this.host = host;
            this.port = port;
            this.serverName = serverName;
        }

        /// <summary>
        /// Sends msg to the game server at host:port (serverName), switching the connection there
        /// first when it is not the server in use; listener gets the response.
        /// </summary>
        public void SendGameReqest(IView view, SBI1_Request msg, DataListener listener, string host, int port, string serverName)
        {
            if (string.IsNullOrEmpty(host) || IsInUse(host, port, serverName))
            {
                if (!isWaiting)
                {
                    NetworkConnector.SendOperation(msg, listener);
                    return;
                }
            }
            else
            {
                Logger.Log(TAG, "switch to " + host + ":" + port + " " + serverName);
                NetworkConnector.SetServerHost(host, port, serverName);
                OnServerHostSet(host, port, serverName);
                NetworkConnector.StartNetwork();
            }
            isWaiting = true;
            MonoBehaviourHelper.Instance.ExecuteIEnumerator(SendWhenConnected(view, msg, listener, ++waitingNumber));
        }

        private bool IsInUse(string host, int port, string serverName)
        {
            return string.Equals(host, this.host, StringComparison.OrdinalIgnoreCase) && port == this.port && serverName == this.serverName;
        }

        private IEnumerator SendWhenConnected(IView view, SBI1_Request msg, DataListener listener, int number)
        {
            while (!NetworkConnector.IsNetworkConnected() && number == waitingNumber)
            {
                yield return null;
            }
            if (number != waitingNumber)
            {
                yield break;
            }
            isWaiting = false;
            // A destroyed view compares equal to null.
            MonoBehaviour behaviour = view as MonoBehaviour;
            if (view is MonoBehaviour && behaviour == null)
            {
                Logger.Log(TAG, msg.CodeRun + " dropped: its view is gone");
                yield break;
            }
            NetworkConnector.SendOperation(msg, listener);
        }
    }
}
