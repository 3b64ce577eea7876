using System;
using System.Collections.Generic;
using Xunit;

/// <summary>
/// GameTool's gold text and language texts, and the time server reply.
/// </summary>
public class ToolRuleTests
{
    [Theory]
    [InlineData(0, "0")]
    [InlineData(999.4, "999")]
    [InlineData(999.6, "1000")]
    [InlineData(1000, "1.00K")]
    [InlineData(1999, "2.00K")]
    [InlineData(12345, "12.3K")]
    [InlineData(123456, "123K")]
    [InlineData(999999, "999K")]
    [InlineData(1234567, "1.23M")]
    [InlineData(5e12, "5.00T")]
    [InlineData(1.5e15, "1.50aa")]
    [InlineData(2e180, "2.00cd")]
    [InlineData(-5000, "-5000")]
    public void GoldToStringScalesBy1000WithSuffixAndRounds(double gold, string expected)
    {
        Assert.Equal(expected, gold.GoldToString());
    }

    [Fact]
    public void GoldToStringHasNoSuffixPast1e180()
    {
        Assert.Throws<KeyNotFoundException>(() => 1e183.GoldToString());
    }

    [Theory]
    [InlineData(LanguageType.English, 1004, "Level X")]
    [InlineData(LanguageType.Chinese, 1004, "第X关")]
    [InlineData(LanguageType.English, 9999, "please check the config!!!")]
    public void ToLangeuageReadsTheLanguageColumnOrShowsAPlaceholder(LanguageType language, int id, string expected)
    {
        Game.Start();
        LanguageManager.NowLanguage = language;
        Assert.Equal(expected, id.ToLangeuage());
    }

    [Fact]
    public void ServerTimeComesFromTheReplyMilliseconds()
    {
        Game.Start();
        DateTime instant = new DateTime(2026, 3, 5, 12, 0, 0, DateTimeKind.Utc);
        TimeServer.Reply = "0=" + new DateTimeOffset(instant).ToUnixTimeMilliseconds();
        bool? isServer = null;
        DateTime time = default;
        GameTool.GetServetTime((ok, t) => { isServer = ok; time = t; });
        Assert.True(Game.WaitUntil(() => isServer != null));
        Assert.True(isServer);
        Assert.True(GameTool.IsServerTimeDownload);
        Assert.Equal(time, GameTool.ServerTime);
        Assert.Equal("2026_3_5", time.DateTimeToString());
    }

    [Fact]
    public void ServerTimeErrorFallsBackToTheDeviceClock()
    {
        Game.Start();
        TimeServer.Status = 500;
        bool? isServer = null;
        DateTime time = default;
        GameTool.GetServetTime((ok, t) => { isServer = ok; time = t; });
        Assert.True(Game.WaitUntil(() => isServer != null));
        Assert.False(isServer);
        Assert.False(GameTool.IsServerTimeDownload);
        Assert.True(Math.Abs((DateTime.Now - time).TotalSeconds) < 10);
        // The next request is sent again after a failure.
        TimeServer.Status = 200;
        isServer = null;
        GameTool.GetServetTime((ok, t) => isServer = ok);
        Assert.True(Game.WaitUntil(() => isServer != null));
        Assert.True(isServer);
    }
}
