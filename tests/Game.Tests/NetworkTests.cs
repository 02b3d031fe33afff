using System.Collections.Generic;
using Controller;
using ExitGames.Client.Photon;
using GameProtocol.LGI;
using GameProtocol.UDT;
using Model.Helper;
using Model.Listener;
using Network;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The network layer over a loopback connection to the server stand-in: each response reaches
    /// the listener of its request, each push the controllers registered for its prefix.
    /// </summary>
    public class NetworkTests
    {
        private class PushProbe : UIController
        {
            public readonly List<string> Pushes = new List<string>();

            public override void HandlePush(string coderun, Dictionary<byte, object> Data)
            {
                Pushes.Add(coderun);
            }
        }

        [Fact]
        public void ResponsesReachTheirListenersAndPushesTheControllersOfTheirPrefix()
        {
            Assert.True(World.RunUntil(NetworkConnector.IsNetworkConnected), "not connected; " + World.LastLines());
            World.Server.CreateAccount("nettest01", "secret01");
            List<string> answers = new List<string>();
            DataListener lang = new DataListener((coderun, data) => answers.Add("lang " + coderun));
            DataListener captcha = new DataListener((coderun, data) => answers.Add("captcha " + coderun + " " + new LGI9_Response(data).CaptchaUrl.Contains("/captcha/")));
            NetworkConnector.SendOperation(new UDT2_Request { Lang = "en", SenderId = lang.GetHashCode() }, lang);
            NetworkConnector.SendOperation(new LGI9_Request { SenderId = captcha.GetHashCode() }, captcha);
            Assert.True(World.RunUntil(() => answers.Count == 2));
            Assert.Contains("lang UDT2", answers);
            Assert.Contains("captcha LGI9 True", answers);

            DataListener login = new DataListener((coderun, data) => answers.Add("login " + new LGI0_Response(data).ErrorCode));
            NetworkConnector.SendOperation(new LGI0_Request { Username = "nettest01", Password = "secret01", SenderId = login.GetHashCode() }, login);
            Assert.True(World.RunUntil(() => answers.Contains("login 0")));

            PushProbe lgi = new PushProbe();
            PushProbe xod = new PushProbe();
            lgi.RegisterPushController("LGI", lgi);
            xod.RegisterPushController("XOD", xod);
            PhotonPeer peer = World.LoginElsewhere("nettest01", "secret01");
            try
            {
                Assert.True(World.RunUntil(() => lgi.Pushes.Count > 0));
                Assert.Equal(new[] { "LGI-1" }, lgi.Pushes);
                Assert.Empty(xod.Pushes);
            }
            finally
            {
                lgi.RemovePushController("LGI", lgi);
                xod.RemovePushController("XOD", xod);
                peer.Disconnect();
                DataDispatchHelper.SetData(DataDispatchHelper.KEY_LGI_MINUS_1, false);
            }
        }
    }
}
