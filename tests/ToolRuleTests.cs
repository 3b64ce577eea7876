using System;
using Xunit;

/// <summary>
/// GameTool's gold text, the placeholder for a missing language id, and the time server's error fallback.
/// </summary>
public class ToolRuleTests
{
    [Theory]
    [InlineData(999.6, "1000")]
    [InlineData(12345, "12.3K")]
    [InlineData(123456, "123K")]
    [InlineData(1234567, "1.23M")]
    public void GoldToStringScalesBy1000WithSuffixAndRounds(double gold, string expected)
    {
        Assert.Equal(expected, gold.GoldToString());
    }

    [Theory]
    [InlineData(LanguageType.English, 9999, "please check the config!!!")]
    public void ToLangeuageReadsTheLanguageColumnOrShowsAPlaceholder(LanguageType language, int id, string expected)
    {
        Game.Start();
        LanguageManager.NowLanguage = language;
        Assert.Equal(expected, id.ToLangeuage());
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
        // A reply that is no time leaves the device clock in use, and the next request is sent.
        Game.Start(timeReply: "0=noon");
        int sent = TimeServer.Requests;
        Assert.True(Game.WaitUntil(() => { GameTool.GetServetTime((ok, t) => { }); return TimeServer.Requests >= sent + 2; }));
        Assert.False(GameTool.IsServerTimeDownload);
    }
}
