/*
 * Feeds phone game lists, as JSON after "phone getDataapk", into the launcher through Run scripts
 * and checks the game panel. It covers eight tiles to a page with up and next buttons, title and
 * notice in the user's language, launching by package name, a refresh on the phone's message,
 * icons downloaded once and then read from a cache, and overlapping refreshes and page turns that
 * log no error.
 */
using System;
using System.IO;
using System.Linq;
using Phone;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameListTests : LauncherTest
{
    private const string Panel = "CanvasMiddle/GamePanel";

    /// <summary>
    /// Game i gets the name "Game i" and the package com.example.game{i}. The icon url comes from
    /// the optional function, or is null without it. Tests then address a tile as the name without
    /// its space followed by the package without dots, for example Game1/comexamplegame1.
    /// </summary>
    private static string Apps(int count, Func<int, string> icon = null)
    {
        Games games = new Games { appList = Enumerable.Range(0, count).Select(i => new Game { appName = "Game " + i, packageName = "com.example.game" + i, goodsIconUrl = icon == null ? null : icon(i) }).ToList() };
        return "phone getDataapk " + JsonUtility.ToJson(games);
    }

    private static string Png(int width, int height)
    {
        string path = Path.Combine(Application.persistentDataPath, width + "x" + height + ".png");
        // The cast puts width in byte 19 and height in byte 23, the last bytes of the four-byte
        // fields at 16 and 20 that the stub's LoadImage reads big-endian. So Png(30, 40) loads as
        // 30 by 40, and a size above 255 would wrap.
        File.WriteAllBytes(path, new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, (byte)width, 0, 0, 0, (byte)height, 8, 6, 0, 0, 0 });
        return new Uri(path).AbsoluteUri;
    }

    /// <summary>
    /// Redirects Console.Out so that the stub's Debug.LogError lines can be caught. The finally
    /// block restores the console even if Run throws. An empty result means no line began with
    /// "Error:".
    /// </summary>
    private string Errors(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(lines);
        }
        finally
        {
            Console.SetOut(console);
        }
        return string.Join("\n", output.ToString().Split('\n').Where(line => line.StartsWith("Error:")));
    }

    private void AssertPage(int tiles, string first, bool up, bool next)
    {
        Transform games = At(Panel + "/Games").transform;
        // Counts only active tiles, since the Games object keeps inactive ones as children.
        Assert.Equal(tiles, games.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        Assert.Equal(first, games.GetChild(0).GetComponentInChildren<Text>().text);
        Assert.Equal((up, next), (Shown(Panel + "/Pages/up"), Shown(Panel + "/Pages/next")));
    }

    private static void AssertIcon(string button, int width, int height)
    {
        Texture2D texture = At(Panel + "/Games/" + button).GetComponent<Image>().sprite.texture;
        Assert.Equal((width, height), (texture.width, texture.height));
    }

    [Fact]
    public void ElevenGamesPageForwardAndBack()
    {
        Run(Apps(11), "phone getUserInfo {\"language\":\"ja_JP\"}", "start", "frame 11");
        AssertPage(8, "Game 0", up: false, next: true);
        // The expected Japanese title keeps its trailing space.
        Assert.Equal("私のゲーム ", TextAt(Panel + "/Title"));
        // With 11 games, the second page holds the remaining 11 - 8 = 3 tiles, starting at Game 8.
        Run("click " + Panel + "/Pages/next", "frame 6");
        AssertPage(3, "Game 8", up: true, next: false);
        Assert.True(At(Panel + "/Games").GetComponent<Animation>().IsPlaying("pageR"));
        Run("click " + Panel + "/Pages/up", "frame 6");
        AssertPage(8, "Game 0", up: false, next: true);
    }

    [Theory]
    [InlineData("zh_CN", "我的游戏", "您当前没有安装")]
    [InlineData("ja_JP", "私のゲーム ", "VALREVIO HOMEから")]
    [InlineData("fr_FR", "My Game", "There are not any")]
    public void WithoutGamesTheNoticeSpeaksTheUsersLanguage(string language, string title, string notice)
    {
        Run(Apps(0), "phone getUserInfo {\"language\":\"" + language + "\"}", "start");
        Assert.Equal(title, TextAt(Panel + "/Title"));
        Assert.StartsWith(notice, TextAt(Panel + "/Notice"));
        Assert.False(Shown(Panel + "/Games"));
    }

    [Fact]
    public void ClickingATileLaunchesItsGameByPackageName()
    {
        Run(Apps(2), "start", "frame 11", "click " + Panel + "/Games/Game1/comexamplegame1");
        // Exactly one request goes out, and it carries the package name rather than the shown app
        // name.
        Assert.Equal("startGame(com.example.game1)", Assert.Single(PhoneState.requests));
    }

    [Fact]
    public void PhoneMessageRefreshesTheList()
    {
        // The second list of 9 only reaches the panel through the onAndroidAppsChanged message:
        // the first page then shows 8 with next visible.
        Run(Apps(2), "start", "frame 11", Apps(9), "message " + Panel + " onAndroidAppsChanged {}", "frame 12");
        AssertPage(8, "Game 0", up: false, next: true);
    }

    [Fact]
    public void IconsAreDownloadedAndThenReadFromTheCache()
    {
        string[] icons = { Png(30, 40), Png(50, 60) };
        Run(Apps(2, i => icons[i]), "start", "frame 11");
        AssertIcon("Game0/comexamplegame0", 30, 40);
        foreach (string icon in icons)
        {
            // Deleting the source files means the icons after Restart can only come from the cache
            // written on the first run.
            File.Delete(new Uri(icon).LocalPath);
        }
        Restart();
        Run("start", "frame 11");
        AssertIcon("Game0/comexamplegame0", 30, 40);
        AssertIcon("Game1/comexamplegame1", 50, 60);
    }

    [Fact]
    public void AFailedIconKeepsThePlaceholder()
    {
        string icon = Png(30, 40);
        Run(Apps(2, i => i == 0 ? "file:///nowhere/missing.png" : icon), "start", "frame 11");
        // Game 0's url fails and its tile keeps the BGPic sprite, while Game 1's icon still loads.
        Assert.Equal("BGPic", SpriteAt(Panel + "/Games/Game0/comexamplegame0"));
        AssertIcon("Game1/comexamplegame1", 30, 40);
    }

    [Fact]
    public void RefreshesAndPageTurnsThatOverlapPendingIconsRaiseNoError()
    {
        string icon = Png(30, 40);
        // A refresh within a second of the first, while its icon download is pending; then two page
        // turns within half a second.
        Assert.Equal("", Errors(Apps(17, i => i == 0 ? icon : "file:///nowhere/missing.png"), "start", "message " + Panel + " onAndroidAppsChanged {}", "frame 11"));
        Assert.Equal("", Errors("click " + Panel + "/Pages/next", "frame 1", "click " + Panel + "/Pages/next", "frame 6"));
        // 17 games make pages of 8, 8 and 1, so two turns leave only Game 16.
        AssertPage(1, "Game 16", up: true, next: false);
    }
}
