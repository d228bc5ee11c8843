using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using Model;
using UnityEngine;
using Xunit;

/// <summary>J1 boot (splash, remote config) and J2 mode select, from the start.</summary>
public class BootTests : GameTest
{

    string CachePath => Path.Combine(SaveFolder, "cross_config");

    [Fact]
    public void NewPlayerBootsToTheWordCrossHomeOnEveryLaunch()
    {
        Boot();
        var home = Run("frames 120", "show");
        Assert.StartsWith("scene ws_Dynamic_Start", home);
        // Restart keeps the save folder, so this second launch has to reach the home scene again
        // from what the first one saved.
        Assert.Contains("CoinRecorder/jinbitext: 500", home); // the shipped config's init_coins
        Assert.False(File.Exists(CachePath));                  // nothing answered, nothing cached

        Restart();
        Assert.StartsWith("scene ws_Dynamic_Start", Run("frames 120", "show"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ConfigComesFromTheServerIsCachedAndServesALaterOfflineStart()
    {
        // Both user strategies get the same starting coins, so 777 must show whichever strategy
        // the game applies.
        var config = JsonNode.Parse(File.ReadAllText(Path.Combine(Engine.ResourcesRoot, "wordScape/Config/cross_config.json")));
        config["strategy"]["pay_user"]["init_coins"] = 777;
        config["strategy"]["nopay_user"]["init_coins"] = 777;
        var dir = Directory.CreateDirectory(Path.Combine(SaveFolder, "server")).FullName;
        File.WriteAllText(Path.Combine(dir, "config.json"), config.ToJsonString());
        var server = StartServer(dir);
        try
        {
            Boot();
            Assert.Contains("CoinRecorder/jinbitext: 777", Run("frames 120", "show"));
            Assert.Equal(config.ToJsonString(), File.ReadAllText(CachePath));
        }
        finally { server.Kill(true); server.WaitForExit(); }

        // The server has been killed and Restart points the address back at NoServer, so 777 can
        // only come from the cached file.
        Restart();
        Run("frames 120");
        Assert.Equal(777, GameStrady.getInstance().GetInitCoin());
    }

    [Fact]
    public void FirstLaunchTakesTheLanguageFromTheSystemOnce()
    {
        var culture = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            Boot();
            Run("frames 120");
            Assert.Equal(LanguageType.DE, GameDataManager.getInstance().languageType);

            // The second launch runs under English, so keeping DE shows that the first launch
            // stored its choice and it is not read from the system again.
            CultureInfo.CurrentUICulture = new CultureInfo("en-US");
            Restart();
            Run("frames 120");
            Assert.Equal(LanguageType.DE, GameDataManager.getInstance().languageType);
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }

    [Fact]
    public void ModeSelectOpensBothModesAndEscapeOpensTheQuitPanel()
    {
        PlayerPrefs.SetInt("Totalcoin", 8);                     // a phone with the word-find game's data
        Boot();
        Assert.StartsWith("scene SlectGame", Run("frames 120", "show"));

        Run("key Escape", "frames 20");
        var panel = Find<quitPanl>();
        // A scale of 1 means the panel's scale-in has finished within the 20 frames.
        Assert.Equal(1f, panel.body.localScale.x, 3);
        Run("call quitPanl.NO", "frames 20");
        Assert.False(panel.gameObject.activeSelf);

        Assert.StartsWith("scene ws_Dynamic_Start", Run("call ModeSeleceController.OnWordScapeClick", "frames 60", "show"));
        Run("call StartController.Back", "frames 30");
        Assert.StartsWith("scene StartScene", Run("call ModeSeleceController.OnWordFindClick", "frames 2", "show"));

        Run("call StartControl.Back", "frames 30", "key Escape", "frames 20", "call quitPanl.Yes");
        Assert.True(Engine.QuitRequested);
    }

    internal static Process StartServer(string dir)
    {
        var root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "stubs/Server/Server.csproj"))) root = Path.GetDirectoryName(root.TrimEnd('/'));
        var project = Path.Combine(root, "stubs/Server/Server.csproj");
        // The server project is built and awaited first, so the dll started below matches its
        // sources.
        Process.Start("dotnet", $"build \"{project}\" -nologo -v q").WaitForExit();
        // Port 0 lets the server take any free port, and it reports the address it bound on its
        // first output line.
        var server = Process.Start(new ProcessStartInfo("dotnet")
        {
            ArgumentList = { Path.Combine(root, "stubs/Server/bin/Debug/net10.0/Server.dll"), "--port", "0",
                "--data", dir, "--config", Path.Combine(dir, "config.json") },
            RedirectStandardOutput = true,
        });
        // Blocks until the server prints a line; a server that exits first gives null, which
        // becomes an empty line and fails the assertion below.
        var line = server.StandardOutput.ReadLine() ?? "";
        Assert.StartsWith("listening on ", line);
        ServerSetting.Address = line.Substring("listening on ".Length).TrimEnd('/');
        return server;
    }
}
