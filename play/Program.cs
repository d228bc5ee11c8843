// The start: the host's part of the engine. It registers, for each scene name that the code
// loads, the root components that scene holds, loads the splash and hands standard input to the
// engine stand-in's command loop (ENGINE.md). Usage: Play [save folder] (default ./save).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    public const string FirstScene = "Splash";

    public static void RegisterScenes()
    {
        Engine.RegisterScene(FirstScene, typeof(SplashController), typeof(SoundManager));
        Engine.RegisterScene("SlectGame", typeof(ModeSeleceController), typeof(quitPanl));
        foreach (var start in new[] { "ws_Start", "ws_Dynamic_Start" })
            Engine.RegisterScene(start, typeof(EventSystem), typeof(TreeGrowth), typeof(wordScape.UI.TreeImage), typeof(StartController), typeof(BillingDialog), typeof(LanguageDialog), typeof(WaitForAds));
        foreach (var pack in new[] { "ws_Pack", "ws_Dynamic_Pack" })
            Engine.RegisterScene(pack, typeof(EventSystem), typeof(PackController), typeof(WaitForAds));
        foreach (var level in new[] { "ws_Level", "ws_Dynamic_Level" })
            Engine.RegisterScene(level, typeof(EventSystem), typeof(LevelSelectController), typeof(WaitForAds));
        foreach (var game in new[] { "ws_Game", "ws_Dynamic_Game_Light", "ws_Dynamic_Game_Dark" })
            Engine.RegisterScene(game, typeof(EventSystem), typeof(SoundManager), typeof(GameController), typeof(tishi), typeof(lines), typeof(Special), typeof(CoinRecorder), typeof(WaitForAds));
        Engine.RegisterPrefabs(typeof(GameController), nameof(GameController.hintLetterSpecialEffect));
        Engine.RegisterHidden(typeof(GameController), nameof(GameController.zhepanl));
        Engine.RegisterScene("StartScene", typeof(GameData), typeof(PlaySound), typeof(AD), typeof(StartControl), typeof(ShezhiPanl), typeof(MoreGame));
        Engine.RegisterScene("LevelPageScene", typeof(LevelPageControl));
        Engine.RegisterScene("GuanScene", typeof(GuanControl));
        Engine.RegisterScene("GameScene", typeof(EventSystem), typeof(ReadPuzzle), typeof(GameControl));
    }

    public static void Main(string[] args)
    {
        Engine.Reset(Path.GetFullPath(args.Length > 0 ? args[0] : "save"));
        RegisterScenes();
        Engine.LoadSceneNow(FirstScene);
        Engine.RunCommands(Console.In, Console.Out);
    }
}
