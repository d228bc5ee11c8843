// The start: the host's part of the engine. It registers, for each scene name that the code
// loads, the root components that scene holds, loads the splash and hands standard input to the
// engine stand-in's command loop (ENGINE.md). Usage: Play [save folder] (default ./save).
using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    /// <summary>
    /// Main loads this name and the line below registers it, so one rename changes both places
    /// together.
    /// </summary>
    public const string FirstScene = "Splash";

    public static void RegisterScenes()
    {
        // SoundManager is listed here and again for the three game scene names, so each of those
        // scenes names it as its own root component.
        Engine.RegisterScene(FirstScene, typeof(SplashController), typeof(SoundManager));
        Engine.RegisterScene("SlectGame", typeof(ModeSeleceController), typeof(quitPanl));
        // Each loop gives every name in its array the same component list; for example, ws_Start
        // and ws_Dynamic_Start differ only in name, so adding a type here changes both.
        foreach (var start in new[] { "ws_Start", "ws_Dynamic_Start" })
            Engine.RegisterScene(start, typeof(EventSystem), typeof(TreeGrowth), typeof(wordScape.UI.TreeImage), typeof(StartController), typeof(Special), typeof(BillingDialog), typeof(UnityInAppsIntegration), typeof(LanguageDialog), typeof(ThemeSelectDialog), typeof(FBButton), typeof(WaitForAds));
        foreach (var pack in new[] { "ws_Pack", "ws_Dynamic_Pack" })
            Engine.RegisterScene(pack, typeof(EventSystem), typeof(PackController), typeof(WaitForAds));
        foreach (var level in new[] { "ws_Level", "ws_Dynamic_Level" })
            Engine.RegisterScene(level, typeof(EventSystem), typeof(LevelSelectController), typeof(WaitForAds));
        foreach (var game in new[] { "ws_Game", "ws_Dynamic_Game_Light", "ws_Dynamic_Game_Dark" })
            Engine.RegisterScene(game, typeof(EventSystem), typeof(SoundManager), typeof(GameController), typeof(tishi), typeof(lines), typeof(Special), typeof(CoinRecorder), typeof(BillingDialog), typeof(UnityInAppsIntegration), typeof(LanguageDialog), typeof(ThemeSelectDialog), typeof(LikeAppDialog), typeof(WaitForAds));
        // The calls from here on are keyed by component type and field name through nameof, so
        // renaming a field breaks the build instead of leaving a stale string.
        Engine.RegisterPrefabs(typeof(GameController), nameof(GameController.hintLetterSpecialEffect));
        Engine.RegisterHidden(typeof(GameController), nameof(GameController.zhepanl), nameof(GameController.levelCompletedDialog));
        Engine.RegisterPrefabs(typeof(StartController), nameof(StartController.saleDialogPrefab));
        Engine.RegisterPrefabs(typeof(Special), nameof(Special.saleDialogPrefab));
        Engine.RegisterParts(typeof(MultiplyWheel), nameof(MultiplyWheel.wheelRewardLayout));
        Engine.RegisterHidden(typeof(GameController), nameof(GameController.hyd), nameof(GameController.superHintTutorial), nameof(GameController.hintSelectDialog), nameof(GameController.letterLeftCountTutorialDialog1));
        // RegisterLinks takes the owning type, the type at the other end and the field that joins
        // them; HintSelectDialog gets two such links, to GameBoard and to GameController.
        Engine.RegisterLinks(typeof(HintSelectDialog), typeof(GameBoard), nameof(HintSelectDialog.gameBoard));
        Engine.RegisterLinks(typeof(HintSelectDialog), typeof(GameController), nameof(HintSelectDialog.gameBoardParent));
        Engine.RegisterLinks(typeof(HintTutorial), typeof(GameHintBtn), nameof(HintTutorial.Hint));
        // The scenes from here to GameScene list AD, UnityInAppsIntegration, SpecialPanl and
        // jinbi, and StartScene adds its own set before them.
        Engine.RegisterScene("StartScene", typeof(GameData), typeof(PlaySound), typeof(AD), typeof(UnityInAppsIntegration), typeof(WaitForAds), typeof(StartControl), typeof(Dailyreward), typeof(SpecialPanl), typeof(jinbi), typeof(ShezhiPanl), typeof(MoreGame));
        Engine.RegisterScene("LevelPageScene", typeof(AD), typeof(UnityInAppsIntegration), typeof(LevelPageControl), typeof(SpecialPanl), typeof(jinbi));
        Engine.RegisterScene("GuanScene", typeof(AD), typeof(UnityInAppsIntegration), typeof(GuanControl), typeof(SpecialPanl), typeof(jinbi));
        Engine.RegisterScene("GameScene", typeof(EventSystem), typeof(ReadPuzzle), typeof(AD), typeof(UnityInAppsIntegration), typeof(GameControl), typeof(SpecialPanl), typeof(jinbi));
        Engine.RegisterPrefabs(typeof(GameControl), nameof(GameControl.yd));
        Engine.RegisterHidden(typeof(GameControl), nameof(GameControl.zhepanl), nameof(GameControl.tishitext), nameof(GameControl.sc), nameof(GameControl.chou), nameof(GameControl.rate));
        Engine.RegisterHidden(typeof(StartControl), nameof(StartControl.zhengPanl), nameof(StartControl.Daily), nameof(StartControl.sc));
        Engine.RegisterHidden(typeof(LevelPageControl), nameof(LevelPageControl.sc));
        Engine.RegisterHidden(typeof(Pagebtn), nameof(Pagebtn.suo));
        Engine.RegisterHidden(typeof(GuanControl), nameof(GuanControl.sc));
        Engine.RegisterHidden(typeof(SpecialPanl), nameof(SpecialPanl._sales));
        Engine.RegisterHidden(typeof(choujiang), nameof(choujiang.offs));
        // RegisterSaved takes an action on an instance of the given type: here every quitPanl is
        // switched inactive, as is every ShezhiPanl further down.
        Engine.RegisterSaved<quitPanl>(q => q.gameObject.SetActive(false));
        // The pagel array is replaced with an empty one, not null.
        Engine.RegisterSaved<pangePanl>(p => p.pagel = new Pagelevel[0]);
        Engine.RegisterLinks(typeof(StartControl), typeof(Dailyreward), nameof(StartControl.Daily));
        Engine.RegisterSaved<ShezhiPanl>(s => s.gameObject.SetActive(false));
        Engine.RegisterLinks(typeof(ShezhiPanl), typeof(MoreGame), nameof(ShezhiPanl.Mgame));
        // ShezhiPanl.Mgame is both linked to MoreGame on the line above and passed to
        // RegisterHidden here.
        Engine.RegisterHidden(typeof(ShezhiPanl), nameof(ShezhiPanl.Mgame));
        Engine.RegisterLinks(typeof(Offsales), typeof(choujiang), nameof(Offsales.choujian));
        // Three types pair their own zhepanl field with the same GameControl.zhepanl field.
        Engine.RegisterShared(typeof(choujiang), nameof(choujiang.zhepanl), typeof(GameControl), nameof(GameControl.zhepanl));
        Engine.RegisterShared(typeof(RatePanl), nameof(RatePanl.zhepanl), typeof(GameControl), nameof(GameControl.zhepanl));
        Engine.RegisterShared(typeof(Shangcheng), nameof(Shangcheng.zhepanl), typeof(GameControl), nameof(GameControl.zhepanl));
        Engine.RegisterHidden(typeof(GameController), nameof(GameController.ep));
        // Pagelevel and Guanlevel read the CanvasGroup on their own object and set interactable to
        // false.
        Engine.RegisterSaved<Pagelevel>(p => p.GetComponent<CanvasGroup>().interactable = false);
        Engine.RegisterSaved<Guanlevel>(g => g.GetComponent<CanvasGroup>().interactable = false);
        // TreeGrowProgress objects get a zero local scale.
        Engine.RegisterSaved<TreeGrowProgress>(t => t.transform.localScale = Vector3.zero);
    }

    public static void Main(string[] args)
    {
        // A relative folder, including the default "save", is made absolute against the current
        // directory before Reset gets it, so a later change of directory does not move it.
        Engine.Reset(Path.GetFullPath(args.Length > 0 ? args[0] : "save"));
        // Registration runs after Reset and before the first load, so the splash scene's
        // components are known when it loads.
        RegisterScenes();
        Engine.LoadSceneNow(FirstScene);
        // The command loop is the last step, so registration and the splash load are done before
        // any input is read.
        Engine.RunCommands(Console.In, Console.Out);
    }
}
