using System.Linq;
using Model.Helper;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs A1-A9: the start and the account jobs, through the player and the server stand-in.</summary>
    public class StartAndAccountTests
    {
        [Fact]
        public void A1_StartGoesHomeWithoutASavedLoginAndLogsInWithOne()
        {
            World.SaveLogin(null, null);
            World.Restart();
            Assert.True(World.InScene("HomeScene"));
            Assert.Contains("Tên đăng nhập", World.Run("show LoginUsernameLbl"));

            World.Server.CreateAccount("starter01", "secret01");
            World.SaveLogin("starter01", "secret01");
            int before = World.Server.Received.Count;
            World.Restart();
            Assert.True(World.InScene("MainGame"));
            string[] sent = World.Server.Received.Skip(before).ToArray();
            Assert.Contains("UDT0", sent);
            Assert.Contains("LGI0", sent);
            Assert.Equal("starter01", ClientHelper.UserInfo.UNAME);
            Assert.False(string.IsNullOrEmpty(ClientHelper.UserInfo.SESSION));
        }
    }
}
