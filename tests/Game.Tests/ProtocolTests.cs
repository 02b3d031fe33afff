using System.Collections.Generic;
using GameProtocol.LGI;
using GameProtocol.SBI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The message &lt;-&gt; parameter mapping of GameProtocol.Protocol.MessageBase and the records'
    /// own binary form.
    /// </summary>
    public class ProtocolTests
    {
        [Fact]
        public void ReceivedParametersFillTheResponse()
        {
            var data = new Dictionary<byte, object>
            {
                { 1, "LGI0" }, { 2, 77 }, { 3, 5 }, { 4, "wrong password" },
                { 12, "session-1" }, { 29, "Player One" }, { 25, 1500 }, { 26, 2500L },
            };
            var response = new LGI0_Response(data);
            Assert.Equal("LGI0", response.CodeRun);
            Assert.Equal(77, response.SenderId);
            Assert.Equal(5, response.ErrorCode);
            Assert.Equal("wrong password", response.ErrorMsg);
            Assert.Equal("session-1", response.SessionId);
            Assert.Equal("Player One", response.DisplayName);
            Assert.Equal(1500L, response.CashGold);
            Assert.Equal(2500L, response.CashSilver);
            Assert.Null(response.MarkId);

            var levels = new SBI0_V2_Response(new Dictionary<byte, object>
            {
                { 6, "{\"BindLevels\":[{\"Level\":2,\"Name\":\"Silver\",\"BlindsCreateTable\":[100,200],\"Host\":\"127.0.0.1\",\"Port\":5055}]}" },
            });
            Assert.Equal("SBI0.V2", levels.CodeRun);
            Assert.Single(levels.BindLevels);
            Assert.Equal(2, levels.BindLevels[0].Level);
            Assert.Equal(new long[] { 100, 200 }, levels.BindLevels[0].BlindsCreateTable);
            Assert.Equal(5055, levels.BindLevels[0].Port);
        }

        [Fact]
        public void RequestBecomesTheParametersThatGoOut()
        {
            var request = new LGI0_Request { Username = "player01", SenderId = 42 };
            var data = request.ToDictionary();
            Assert.Equal(new Dictionary<byte, object> { { 1, "LGI0" }, { 2, 42 }, { 10, "player01" } }, data);

            var levels = new SBI0_V2_Response
            {
                BindLevels = new[] { new SBI0_V2_Response.BlindLevel { Level = 3, Host = "127.0.0.1", BlindsCreateTable = new long[0] } },
            };
            var back = new SBI0_V2_Response(levels.ToDictionary());
            Assert.Equal(3, back.BindLevels[0].Level);
            Assert.Equal("127.0.0.1", back.BindLevels[0].Host);
        }

        [Fact]
        public void RecordSurvivesItsBinaryForm()
        {
            var profile = new Profile
            {
                Id = "100001", Name = "Local Player", Firstname = "Local", Lastname = "Player", Email = "p@example.org",
                Link = "http://example.org/p", Verified = true, Gender = "male", Avatar = "http://example.org/a.png", Locale = "vi_VN",
            };
            var copy = (Profile)Profile.Deserialize(Profile.Serialize(profile));
            Assert.Equal(profile.ToString(), copy.ToString());
            Assert.Equal(profile.Email, copy.Email);
            Assert.True(copy.Verified);
        }
    }
}
