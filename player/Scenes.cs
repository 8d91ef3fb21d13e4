using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Assets;

// The scenes, in build order: just the objects that the scripts look up or bind.
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Init", () => Add<InitController>("InitController", null));
        Engine.RegisterScene("Level", Level);
        Engine.RegisterScene("Scene01", Scene01);
        Engine.RegisterScene("Bezier", Bezier);
    }

    static Transform Canvas()
    {
        var canvas = Make("Canvas").AddComponent<RectTransform>();
        canvas.sizeDelta = new Vector2(1080, 1920);
        return canvas;
    }

    static void Level()
    {
        var canvas = Canvas();
        var top = Add<UI_MainTopUI>("MainTop", canvas);
        top.goldText = Label("Gold", top.transform);

        var list = Add<UI_GameLevelListUI>("LevelList", canvas);
        list.levelManager = levelManager;
        list.levelIcon = levelIcon;
        list.levelGroupRoot = Make("Groups", list.transform).transform;
        list.levelRoot = Make("Group", list.levelGroupRoot).transform;
        list.levelRoot.gameObject.AddComponent<GridLayoutGroup>();
        list.levelName = Label("LevelName", list.transform);
        list.starScoreText = new[] { Label("Star1Score", list.transform), Label("Star2Score", list.transform), Label("Star3Score", list.transform) };
        list.playButton = Button("Play", list.transform, "Play");
        list.lastFlash = Picture("Highlight", list.transform, "Highlight").transform;

        Add<UI_AboutUI>("About", canvas);
        Battle(canvas);
        Add<UI_ArsenalManagerUI>("Arsenal", canvas);

        var store = Add<UI_StoreManagerUI>("Store", canvas);
        store.itemUI = storeItem;
        store.itemUIRoot = Make("Items", store.transform).transform;
        string[] names = { "Clear Wind", "Max Zoom", "Score Bonus" };
        for (int i = 0; i < boosters.Length; i++)
        {
            store.itemDatas.Add(new UI_StoreManagerUI.StoreItemData { booster = boosters[i], price = 100 * (i + 1), count = 3, name = names[i] });
        }
        var video = Add<UI_ShowVideoBounsInfo>("VideoBonus", store.transform);
        video.showType = UI_ShowVideoBounsInfo.ShowType.Gold;
        video.countText = Label("VideosLeft", video.transform);
        video.getCountText = Label("VideoGold", video.transform);

        var tips = Add<UI_TipsUI>("Tips", canvas);
        tips.text = Label("Text", tips.transform);
        Tween(tips.gameObject, Cyvotor_TweenRuntime.TweenType.LocalScale, Vector3.zero, Vector3.one);

        // The tab bar comes last, as the canvas draws it over the screens.
        var tabs = Add<UI_ButtonTabGroup>("TabBar", canvas);
        ((RectTransform)tabs.transform).sizeDelta = new Vector2(1080, 100);
        var types = new[] { UI_ButtonTab.UIType.GameLevel, UI_ButtonTab.UIType.About, UI_ButtonTab.UIType.Battle, UI_ButtonTab.UIType.Arsenal, UI_ButtonTab.UIType.Store };
        var buttons = new List<UI_ButtonTab>();
        foreach (var type in types)
        {
            var tab = Button(type.ToString(), tabs.transform).gameObject.AddComponent<UI_ButtonTab>();
            tab.uiType = type;
            Label("Name", tab.transform, type.ToString());
            Picture("IconImage", Make("Icon", tab.transform).transform, type + "Icon");
            buttons.Add(tab);
        }
        tabs.buttons = buttons.ToArray();
        top.buttonGroup = tabs;
    }

    static void Battle(Transform canvas)
    {
        var battle = Add<UI_BattleUI>("Battle", canvas);
        battle.levelManager = levelManager;
        battle.gameLevel = battleLevel;
        battle.battleStageManager = Add<BattleStageManager>("Ranks", battle.transform);
        battle.battleStageManager.battleStages.Add(Rank("Bronze", 3));
        battle.battleStageManager.battleStages.Add(Rank("Gold", 0));
        battle.stageImage = Picture("Rank", battle.transform);
        battle.starCountText = Label("StarCount", battle.transform);
        battle.starRoot = Make("Stars", battle.transform).transform;
        battle.star = Picture("Star", battle.starRoot, "RankStar").gameObject;
        Grayable(battle.star);
        battle.battleButton = Button("BattleButton", battle.transform, "Battle");

        var match = Add<UI_Battle_MatchPlayerUI>("Match", battle.transform);
        match.mPlayerIcon = Picture("MyIcon", match.transform, "Avatar");
        match.mPlayerName = Label("MyName", match.transform);
        match.oPlayerIcon = Picture("OpponentIcon", match.transform, "Avatar");
        match.oPlayerName = Label("OpponentName", match.transform);
        match.matchTimeText = Label("MatchTime", match.transform);
        match.matchingUI = Label("Matching", match.transform, "Matching...").gameObject;
        battle.matchUI = match;
        battle.cancelConnectButton = Button("Cancel", match.transform, "Cancel");

        battle.Popup_internet = Make("NoNetwork", battle.transform);
        Label("Message", battle.Popup_internet.transform, "No network");
        Button("OK", battle.Popup_internet.transform, "OK").SetNewListener(go => battle.Btnok_internet());
    }

    static BattleStage Rank(string name, int stars)
    {
        var stage = new BattleStage.Stage();
        Set(stage, "m_starCount", stars);
        Set(stage, "m_icon", Sprite(name));
        var rank = new BattleStage();
        ((List<BattleStage.Stage>)typeof(BattleStage).GetField("m_stages", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(rank)).Add(stage);
        return rank;
    }

    static UI_ShowGameInfo Info(string name, Transform parent, UI_ShowGameInfo.InfoType type)
    {
        var info = Add<UI_ShowGameInfo>(name, parent);
        info.infoType = type;
        info.text = info.gameObject.AddComponent<Text>();
        return info;
    }

    static void Scene01()
    {
        var controller = Add<GameController>("GameController", null);
        controller.gameLevel = levels[0];
        controller.playerController = player;
        Add<UI_GamingUIManager>("UIManager", null);

        var canvas = Canvas();
        var hud = Add<UI_GameUI>("HUD", canvas);
        hud.tag = "objplayercanvas";
        hud.windUI = Make("Wind", hud.transform);
        Tween(hud.windUI, Cyvotor_TweenRuntime.TweenType.LocalScale, Vector3.zero, Vector3.one);
        hud.arrowIcon = Picture("WindArrow", hud.windUI.transform, "Arrow").transform;
        hud.windText = Label("WindText", hud.windUI.transform);
        hud.gameLevelUI = Make("LevelInfo", hud.transform);
        hud.scoreText = Label("Score", hud.gameLevelUI.transform);
        hud.scoreSlider = Add<Slider>("ScoreBar", hud.gameLevelUI.transform);
        ((RectTransform)hud.scoreSlider.transform).sizeDelta = new Vector2(600, 20);
        hud.stars = new Cyvotor_TweenRuntime[3];
        for (int i = 0; i < 3; i++)
        {
            var star = Picture("ScoreStar" + (i + 1), hud.gameLevelUI.transform, "Star").gameObject;
            hud.stars[i] = Tween(star, Cyvotor_TweenRuntime.TweenType.LocalScale, Vector3.zero, Vector3.one);
        }
        Info("BestScore", hud.gameLevelUI.transform, UI_ShowGameInfo.InfoType.BestScore);
        hud.bulletUI = Info("BulletsLeft", hud.transform, UI_ShowGameInfo.InfoType.Bullet).gameObject;
        hud.timeRaceUI = Info("TimeLeft", hud.transform, UI_ShowGameInfo.InfoType.TimeLeft).gameObject;
        hud.battleUI = BattlePanel(hud.transform);
        hud.scoreHUDUI = Make("HitScore", hud.transform);
        Tween(hud.scoreHUDUI, Cyvotor_TweenRuntime.TweenType.LocalScale, Vector3.zero, Vector3.one);
        hud.hitScoreText = Label("HitScoreText", hud.scoreHUDUI.transform);
        hud.pauseButton = Button("Pause", hud.transform, "Pause");
        var slots = Make("Boosters", hud.transform).transform;
        hud.clearWindButton = BoosterSlot(slots, 0);
        hud.maxZoomButton = BoosterSlot(slots, 1);
        hud.scoreBounsButton = BoosterSlot(slots, 2);

        var pause = Add<UI_PauseUI>("PauseUI", canvas);
        pause.mainButton = Button("Main", pause.transform, "Main Menu");
        pause.restartButton = Button("Resume", pause.transform, "Resume");

        var complete = Add<UI_LevelCompleteUI>("CompleteUI", canvas);
        complete.scoreText = Label("FinalScore", complete.transform);
        complete.gameLevelUI = Make("LevelResult", complete.transform);
        complete.starLevelImage = Picture("StarLevel", complete.gameLevelUI.transform);
        complete.starLevelIcon = new[] { Sprite("Star1"), Sprite("Star2"), Sprite("Star3") };
        Info("BonusGold", complete.gameLevelUI.transform, UI_ShowGameInfo.InfoType.BounsGold);
        complete.battleUI = BattleResult(complete.transform);
        complete.mainButton = Button("Main", complete.transform, "Main Menu");
        complete.restartButton = Button("Restart", complete.transform, "Restart");
        complete.nextButton = Button("Next", complete.transform, "Next");

        var lose = Add<UI_LevelLoseUI>("LoseUI", canvas);
        Label("Title", lose.transform, "Level Failed");
        lose.gameOverUI = Label("GameOver", lose.transform, "Game Over").gameObject;
        lose.mainButton = Button("Main", lose.transform, "Main Menu");
        lose.restartButton = Button("Restart", lose.transform, "Restart");
        lose.watchVideoButton = Button("Video", lose.transform, "Watch Video: +2 Bullets");
    }

    static GUI_Button BoosterSlot(Transform parent, int index)
    {
        var booster = boosters[index];
        var slot = Button(booster.type.ToString(), parent).gameObject.AddComponent<UI_GameUI_GameBoosterUI>();
        Grayable(slot.gameObject);
        slot.button = slot.GetComponent<GUI_Button>();
        slot.booster = booster;
        slot.icon = Picture("Icon", slot.transform);
        slot.countUI = Make("Count", slot.transform);
        slot.countText = Label("CountText", slot.countUI.transform);
        return slot.button;
    }

    static UI_Game_BattlePlayerUI BattlePlayer(string name, Transform parent)
    {
        var ui = Add<UI_Game_BattlePlayerUI>(name, parent);
        ui.playerIcon = Picture("Icon", ui.transform, "Avatar");
        ui.playerNameText = Label("Name", ui.transform);
        ui.scoreText = Label("Score", ui.transform);
        ui.trophys = new[] { Picture("Trophy1", ui.transform, "Trophy"), Picture("Trophy2", ui.transform, "Trophy"), Picture("Trophy3", ui.transform, "Trophy") };
        return ui;
    }

    static GameObject BattlePanel(Transform parent)
    {
        var panel = Add<UI_Game_BattleUI>("BattlePanel", parent);
        var players = Make("Players", panel.transform).transform;
        panel.mPlayerUI = BattlePlayer("Me", players);
        panel.aiPlayerUI = BattlePlayer("Opponent", players);
        panel.currentPlayerFlash = Picture("Turn", panel.transform, "Flash").transform;
        panel.setText = Label("ShotsLeft", panel.transform);
        panel.setTime = Label("SetTime", panel.transform);
        panel.roundText = Label("RoundText", panel.transform);
        Tween(panel.roundText.gameObject, Cyvotor_TweenRuntime.TweenType.LocalScale, Vector3.zero, Vector3.one);
        Info("RoundsLeft", panel.transform, UI_ShowGameInfo.InfoType.RoundLeft);
        return panel.gameObject;
    }

    static GameObject BattleResult(Transform parent)
    {
        var result = Add<UI_Game_BattleCompleteUI>("BattleResult", parent);
        result.titleText = Label("Title", result.transform);
        result.scoreText = Label("RoundsWon", result.transform);
        result.mPlayerUI = BattlePlayer("Me", result.transform);
        result.oPlayerUI = BattlePlayer("Opponent", result.transform);
        result.flash = Picture("WinFlash", result.transform, "Flash").gameObject;
        result.winUI = Picture("WinBadge", result.transform, "Winner").gameObject;
        return result.gameObject;
    }

    static void Bezier()
    {
        var curve = Add<Cyvotor_BezierCurve>("Curve", null);
        var points = new[] { new Vector3(0, 0, 0), new Vector3(0, 2, 0), new Vector3(2, 2, 0), new Vector3(2, 0, 0) };
        curve.points = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            curve.points[i] = Make("P" + i, curve.transform).transform;
            curve.points[i].localPosition = points[i];
        }
        Add<BezierTest>("Follower", null).curve = curve;
        Add<Cyvotor_BezierCurveLineRender>("Line", null).bezierCurve = curve;
    }
}
