// Stand-in for the game server: listens on 127.0.0.1, speaks the Photon stand-in's frames and
// answers each code the client sends with the project's own GameProtocol response class, carrying
// the request's SenderId; pushes go out as events. Plain in-memory state, no persistence, no
// anti-cheat. Handlers live in Handlers/*.cs, one file per code family, each method marked with
// the CodeRun it answers; all state is guarded by one lock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ExitGames.Client.Photon;
using GameProtocol.Protocol;

namespace Server
{
    public partial class GameServer
    {
        [AttributeUsage(AttributeTargets.Method)]
        private class CodeAttribute : Attribute
        {
            public readonly string Code;

            public CodeAttribute(string code)
            {
                Code = code;
            }
        }

        [AttributeUsage(AttributeTargets.Method)]
        private class WebAttribute : Attribute
        {
            public readonly string Segment;

            public WebAttribute(string segment)
            {
                Segment = segment;
            }
        }

        private delegate MessageBase Handler(Session session, Dictionary<byte, object> data);

        private readonly Dictionary<string, Handler> handlers = new Dictionary<string, Handler>();
        private readonly List<Session> sessions = new List<Session>();
        private readonly TcpListener listener;
        private readonly WebServer web;
        private readonly Random random = new Random();

        /// <summary>Guards every piece of state.</summary>
        public readonly object Lock = new object();

        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The CodeRun of every operation received, in order.</summary>
        public readonly List<string> Received = new List<string>();

        public GameServer(int port, int webPort)
        {
            web = new WebServer(webPort);
            foreach (MethodInfo method in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
            {
                CodeAttribute code = method.GetCustomAttribute<CodeAttribute>();
                if (code != null)
                {
                    handlers[code.Code] = (Handler)Delegate.CreateDelegate(typeof(Handler), this, method);
                }
                WebAttribute segment = method.GetCustomAttribute<WebAttribute>();
                if (segment != null)
                {
                    web.Route(segment.Segment, (Func<HttpListenerRequest, byte[]>)Delegate.CreateDelegate(typeof(Func<HttpListenerRequest, byte[]>), this, method));
                }
            }
            RegisterRecords();
            SeedTables();
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public string Host
        {
            get { return "127.0.0.1"; }
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public string WebUrl
        {
            get { return web.Url; }
        }

        public void Start()
        {
            listener.Start();
            web.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
            web.Stop();
            lock (Lock)
            {
                foreach (Session session in sessions.ToArray())
                {
                    session.Close();
                }
            }
        }

        /// <summary>Closes the connections of every client (their network drops).</summary>
        public void DropConnections()
        {
            lock (Lock)
            {
                foreach (Session session in sessions.ToArray())
                {
                    session.Close();
                }
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    Session session = new Session(this, listener.AcceptTcpClient());
                    lock (Lock)
                    {
                        sessions.Add(session);
                        OnSessionsChanged();
                    }
                    session.Start();
                }
            }
            catch (SocketException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }

        public void Handle(Session session, Dictionary<byte, object> data)
        {
            string code = (string)data[(byte)ParameterCode.CodeRun];
            lock (Lock)
            {
                Received.Add(code);
                MessageBase response;
                Handler handler;
                if (handlers.TryGetValue(code, out handler))
                {
                    response = handler(session, data);
                }
                else
                {
                    Console.WriteLine("Server: no answer for " + code);
                    response = Fail(new ResponseBase() { CodeRun = code }, "The server stand-in does not serve " + code);
                }
                if (response != null)
                {
                    response.SenderId = Convert.ToInt32(data[(byte)ParameterCode.SenderId]);
                    session.Respond(response.ToDictionary());
                }
            }
        }

        public void Closed(Session session)
        {
            lock (Lock)
            {
                sessions.Remove(session);
                OnSessionsChanged();
            }
        }

        /// <summary>Called under the lock when a client has connected or gone.</summary>
        partial void OnSessionsChanged();

        /// <summary>The sessions where the account is logged in.</summary>
        private IEnumerable<Session> SessionsOf(Account account)
        {
            return sessions.Where(s => s.Account == account).ToArray();
        }

        private void PushTo(Account account, MessageBase push)
        {
            foreach (Session session in SessionsOf(account))
            {
                session.Push(push);
            }
        }

        private static T Read<T>(Dictionary<byte, object> data) where T : MessageBase, new()
        {
            return OperationFactory.FromOperationResponse<T>(data);
        }

        private static T Fail<T>(T response, string message) where T : ResponseBase
        {
            response.ErrorCode = 1;
            response.ErrorMsg = message;
            return response;
        }

        /// <summary>
        /// Registers with the Photon serializer every record of the protocol that has a register
        /// byte, as the client registers those it reads.
        /// </summary>
        private static void RegisterRecords()
        {
            foreach (Type type in typeof(MessageBase).Assembly.GetTypes())
            {
                MethodInfo register = type.GetMethod("GetByteRegister", BindingFlags.Public | BindingFlags.Static, Type.EmptyTypes);
                MethodInfo serialize = type.GetMethod("Serialize", BindingFlags.Public | BindingFlags.Static, new[] { typeof(object) });
                MethodInfo deserialize = type.GetMethod("Deserialize", BindingFlags.Public | BindingFlags.Static, new[] { typeof(byte[]) });
                if (register != null && serialize != null && deserialize != null && !type.IsGenericTypeDefinition)
                {
                    if (!PhotonPeer.RegisterType(type, (byte)register.Invoke(null, null),
                        (SerializeMethod)Delegate.CreateDelegate(typeof(SerializeMethod), serialize),
                        (DeserializeMethod)Delegate.CreateDelegate(typeof(DeserializeMethod), deserialize)))
                    {
                        Console.WriteLine("Server: register byte of " + type.FullName + " is taken");
                    }
                }
            }
        }
    }
}
