/*
 * Drives the game end to end through its scenes: each test starts a run with Play.Start,
 * Play.Level or Play.Load, feeds typed input lines such as click, wait, down, up, move and press
 * to Play.Run, and checks the screen text Play.Run returns together with Engine.sceneName,
 * PlayerPrefs keys and the live controllers. Most checks follow a wait line, which lets scene
 * loads and timers run before the next assertion. Saved progress is seeded or read straight
 * through PlayerPrefs, and gold through PlayerDataManager.inter.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// One short test a job, through the assets and scenes that player/ makes, driven by typed lines.
public class JobTests
{
    /// <summary>
    /// Counts the screen lines that equal part once trimmed, so a line that only contains part is
    /// not counted; a screen with two gray lock lines gives 2.
    /// </summary>
    static int Count(string text, string part)
    {
        return text.Split('\n').Count(line => line.Trim() == part);
    }

    [Fact]
    public void StartUpAppliesSettingsLoadsDataAndTheLevelScene()
    {
        Play.Start();
        // Gold is seeded after Start but before the first wait, and the screen still shows 70, so
        // the saved data is read once the wait lets the Init scene hand over to Level.
        PlayerPrefs.SetInt("Gold", 70);
        Assert.Equal("Init", Engine.sceneName);
        string screen = Play.Run("wait 0.1", "screen");
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        Assert.Contains("scene Level 1080x1920", screen);
        Assert.Contains("Gold: 70", screen);
    }

    [Fact]
    public void MainMenuTabBarHighlightsTheChosenTabAndShowsItsScreen()
    {
        Play.Start();
        Play.Run("wait 0.1");
        // Gold is set on the live data object after the menu has loaded, and the Store screen
        // shows 250, so the header reads the current value rather than one taken at start.
        PlayerDataManager.inter.gold = 250;
        string screen = Play.Run("click Store", "screen");
        Assert.Contains("Gold: 250", screen);
        Assert.Contains("Name: Store", screen);
        Assert.DoesNotContain("Name: GameLevel", screen);
        Assert.Contains("Name: Clear Wind", screen);
        Assert.DoesNotContain("LevelName:", screen);
        var store = (RectTransform)Shell.Clickable("Store").transform;
        var about = (RectTransform)Shell.Clickable("About").transform;
        // The chosen tab is drawn at 360 by 120, while an unchosen one such as About stays at 180
        // by 100.
        Assert.Equal(new Vector2(360, 120), store.sizeDelta);
        Assert.Equal(new Vector2(180, 100), about.sizeDelta);
        Assert.Contains("Name: About", Play.Run("click About", "screen"));
    }

    [Fact]
    public void LevelListShowsIconsStarsAndLocksAndPlaysTheChosenLevel()
    {
        Play.Start();
        // Two stars on level 0 and an unlock flag for level 1 are seeded before the first wait;
        // the list then shows the stars, leaves exactly one gray lock and selects the second
        // level, Level:2, by default.
        PlayerPrefs.SetInt("StarCount:GroupID0LevelID0", 2);
        PlayerPrefs.SetString("LevelUnlock:GroupID0LevelID1", "True");
        string screen = Play.Run("wait 0.1", "screen");
        Assert.Contains("Stars: [Star2]", screen);
        Assert.Equal(1, Count(screen, "Lock: [Lock] (gray)"));
        Assert.Contains("LevelName: Level:2", screen);
        screen = Play.Run("click 1", "screen");
        Assert.Contains("LevelName: Level:1", screen);
        // 36 is the level's full score: three bullets at 12 each, as the bullet tests show.
        Assert.Contains("Star3Score: 36", screen);
        Play.Run("click Play");
        Assert.Equal("Scene01", Engine.sceneName);
        Assert.Same(Assets.levels[0], GameController.instance.gameLevel);

        // With no level unlocked, nothing is selected and Play stays on the list.
        Play.Start();
        // Clearing m_isUnlock on level 0 through Assets.Set leaves no level unlocked, so after
        // Play and a wait the scene is still Level.
        Assets.Set(Assets.levels[0], "m_isUnlock", false);
        Play.Run("wait 0.1", "click Play", "wait 0.1");
        Assert.Equal("Level", Engine.sceneName);
    }

    [Fact]
    public void StoreSellsABoosterOnlyForEnoughGold()
    {
        Play.Start();
        string screen = Play.Run("wait 0.1", "click Store", "click Buy", "wait 0.5", "screen");
        Assert.Contains("Text: Not enough gold!", screen);
        // The first Buy was refused with no gold seeded; with 150, one Buy leaves 50, so the first
        // booster costs 100 and its count then reads 3, while Buy 2 for the second booster is
        // refused at 50 gold and its count stays 0.
        PlayerDataManager.inter.gold = 150;
        screen = Play.Run("click Buy", "wait 0.5", "screen");
        Assert.Contains("Text: Purchase success!", screen);
        Assert.Equal(50, PlayerDataManager.inter.gold);
        Assert.Equal(3, PlayerPrefs.GetInt("BoosterCountClearWind"));
        screen = Play.Run("click Buy 2", "wait 0.5", "screen");
        Assert.Contains("Text: Not enough gold!", screen);
        Assert.Equal(50, PlayerDataManager.inter.gold);
        Assert.Equal(0, PlayerPrefs.GetInt("BoosterCountMaxZoom"));
    }

    [Fact]
    public void BattleLobbyShowsTheRankAndMatchesTwoPlayersIntoTheBattle()
    {
        Play.Start();
        // Four saved wins show in the lobby as the Gold rank with X2 stars; after the second
        // Battle click starts matching, 8 seconds are enough for Scene01 to load with the battle
        // level and a named opponent.
        PlayerPrefs.SetInt("WinCount", 4);
        string screen = Play.Run("wait 0.1", "click Battle", "screen");
        Assert.Contains("Rank: [Gold]", screen);
        Assert.Contains("StarCount: X2", screen);
        screen = Play.Run("click Battle", "wait 0.5", "screen");
        Assert.Contains("MyName: Me", screen);
        Assert.Contains("Matching: Matching...", screen);
        Play.Run("wait 8");
        Assert.Equal("Scene01", Engine.sceneName);
        Assert.Same(Assets.battleLevel, GameController.instance.gameLevel);
        Assert.False(string.IsNullOrEmpty(GameController.oPlayer.playerName));
        Assert.Contains("Name: " + GameController.oPlayer.playerName, Play.Run("screen"));
    }

    [Fact]
    public void BattleLobbyCancelStopsTheMatchAndOfflineShowsThePopup()
    {
        Play.Start();
        // Cancel right after matching starts, then 8 seconds of waiting, must leave the run in
        // Level; offline then brings up the No network popup on Battle, and OK closes it without
        // any match.
        Play.Run("wait 0.1", "click Battle", "click Battle", "click Cancel", "wait 8");
        Assert.Equal("Level", Engine.sceneName);
        string screen = Play.Run("offline", "click Battle", "screen");
        Assert.Contains("Message: No network", screen);
        screen = Play.Run("click OK", "wait 8", "screen");
        Assert.DoesNotContain("Message: No network", screen);
        Assert.Equal("Level", Engine.sceneName);
    }

    [Fact]
    public void AimZoomsThroughTheRedDotDragTurnsAndReleaseFiresAtTheTarget()
    {
        Play.Level(0);
        // Holding down for 1.5 seconds zooms the main camera to a field of view of 29.5 and shows
        // the red dot; release fires, and the hit scores 12 of the level's 36 and leaves 2 of 3
        // bullets.
        string aiming = Play.Run("down", "wait 1.5", "where MainCamera", "screen");
        Assert.Contains("field of view 29.5", aiming);
        Assert.Contains("RedDot: [RedDot]", aiming);
        string hit = Play.Run("up", "wait 3", "screen");
        Assert.Contains("HitScoreText: X12", hit);
        Assert.Contains("Score: 12/36", hit);
        Assert.Contains("BulletsLeft: 2", hit);
        // Three more seconds return the player to Wait with the camera back at 45 degrees.
        Play.Run("wait 3");
        var player = ShootingPlayerController.instance;
        Assert.Equal(ShootingPlayerController.PlayerStatus.Wait, player.status);
        Assert.Equal(45, player.mainCamera.fieldOfView);
        // Dragging the pressed pointer to 1000, 1280 for a second must turn the player's local yaw
        // to between 1 and 40 degrees.
        Play.Run("down", "move 1000 1280", "wait 1");
        float yaw = player.transform.localEulerAngles.y;
        Assert.InRange(yaw, 1, 40);
    }

    [Fact]
    public void BulletLevelCountsShotsAndCompletesWhenOutOfBullets()
    {
        Play.Level(0);
        Assert.Contains("BulletsLeft: 3", Play.Run("screen"));
        // Play.Shoot(n) fires n shots, each spending one of the level's three bullets: 3 goes to 1
        // after two, and the third ends the level as complete at 36 of 36.
        Play.Shoot(2);
        Assert.Contains("BulletsLeft: 1", Play.Run("screen"));
        Play.Shoot();
        string screen = Play.Run("wait 1", "screen");
        Assert.Equal(GameController.GameStatus.LevelComplete, GameController.instance.gameStatus);
        Assert.Contains("FinalScore: 36/36", screen);
    }

    [Fact]
    public void TimedLevelCountsDownAndRunningOutLoses()
    {
        Play.Level(1);
        // Level 1 is timed from 30 seconds: one second shows 29, and thirty more run it out to
        // Level Failed.
        Assert.Contains("TimeLeft: 29", Play.Run("wait 1", "screen"));
        string screen = Play.Run("wait 30", "screen");
        Assert.Contains("Title: Level Failed", screen);
        Assert.Equal(GameController.GameStatus.LevelLose, GameController.instance.gameStatus);
    }

    [Fact]
    public void BattleAlternatesTurnsWithTheComputerAndPaysTheWinner()
    {
        Play.Start();
        // Both players are set before the battle loads so their names are known; the player shoots
        // first, and the turn then passes to Amy.
        GameController.mPlayer = new ShootingPlayer { playerName = "Me" };
        GameController.oPlayer = new ShootingPlayer { playerName = "Amy" };
        Play.Run("wait 0.1");
        Play.Load(Assets.battleLevel);
        var data = GameController.instance.gamingData;
        Assert.Same(GameController.mPlayer, data.currentPlayer);
        string screen = Play.Run(Play.Shot);
        Assert.Same(GameController.oPlayer, data.currentPlayer);
        // The check passes if either the shot's output or a fresh screen shows Amy's round.
        Assert.Contains("RoundText: Amy's Round", screen + Play.Run("screen"));
        // 14 seconds let the computer take its turn, scoring above 0, and hand the turn back.
        Play.Run("wait 14");
        Assert.True(GameController.oPlayer.GetRoundData(0).score > 0);
        Assert.Same(GameController.mPlayer, data.currentPlayer);
        for (int i = 0; i < 5; i++)
        {
            Play.Run(Play.Shot);
            Play.Run("wait 14");
        }
        // 72 is six of the player's shots at 12 each, the first one above plus five in the loop,
        // which complete one round while the game goes on.
        Assert.Equal(72, GameController.mPlayer.GetRoundData(0).score);
        Assert.Equal(GameController.GameStatus.Gaming, GameController.instance.gameStatus);
        Assert.Equal(1, data.roundCount);
        // Up to 12 more turns, stopping as soon as the status leaves Gaming, finish the match; the
        // player wins 2:0, with one win recorded and gold at 300.
        for (int i = 0; i < 12 && GameController.instance.gameStatus == GameController.GameStatus.Gaming; i++)
        {
            Play.Run(Play.Shot);
            Play.Run("wait 14");
        }
        screen = Play.Run("wait 1", "screen");
        Assert.Equal(GameController.GameStatus.LevelComplete, GameController.instance.gameStatus);
        Assert.Contains("Title: YOU WIN!", screen);
        Assert.Contains("RoundsWon: 2:0", screen);
        Assert.Equal(1, PlayerDataManager.inter.winCount);
        Assert.Equal(300, PlayerDataManager.inter.gold);
    }

    [Fact]
    public void WindIsShownAndBoostersTakeEffectAndAreSpent()
    {
        Play.Start();
        // One of each booster is seeded before the first wait, and level index 2 is the one loaded
        // here that shows wind.
        foreach (var booster in new[] { "ClearWind", "MaxZoom", "ScoreBouns" })
        {
            PlayerPrefs.SetInt("BoosterCount" + booster, 1);
        }
        Play.Run("wait 0.1");
        Play.Load(Assets.levels[2]);
        Assert.Contains("WindText: Wind:", Play.Run("screen"));
        Assert.NotNull(GameController.instance.gameWind);
        // ClearWind hides the wind text, ScoreBouns grays its button once used, MaxZoom narrows
        // the aimed field of view to 14 instead of 29.5, and the hit scores X24 instead of X12;
        // after the shot the wind is gone and the ScoreBouns and ClearWind counts are back at 0.
        string screen = Play.Run("click ClearWind", "click MaxZoom", "click ScoreBouns", "screen");
        Assert.DoesNotContain("WindText", screen);
        Assert.Contains("ScoreBouns: [Button] (gray)", screen);
        Assert.Contains("field of view 14", Play.Run("down", "wait 1.5", "where MainCamera"));
        Assert.Contains("HitScoreText: X24", Play.Run("up", "wait 3", "screen"));
        Play.Run("wait 3");
        Assert.Null(GameController.instance.gameWind);
        Assert.Equal(0, PlayerPrefs.GetInt("BoosterCountScoreBouns"));
        Assert.Equal(0, PlayerPrefs.GetInt("BoosterCountClearWind"));
    }

    [Fact]
    public void PauseStopsTimeResumesAndLeavesForTheMainMenu()
    {
        Play.Level(1);
        // While paused, timeScale is 0 and TimeLeft is hidden; after Resume and half a second it
        // still reads 30, so the 2 paused seconds did not count, and half a second more gives 29.
        string paused = Play.Run("click Pause", "wait 2", "screen");
        Assert.Contains("timeScale 0", paused);
        Assert.DoesNotContain("TimeLeft", paused);
        string resumed = Play.Run("click Resume", "wait 0.5", "screen");
        Assert.Contains("timeScale 1", resumed);
        Assert.Contains("TimeLeft: 30", resumed);
        Assert.Contains("TimeLeft: 29", Play.Run("wait 0.5", "screen"));
        // Leaving through Main Menu must also put timeScale back to 1.
        Play.Run("click Pause", "click Main Menu", "wait 0.1");
        Assert.Equal("Level", Engine.sceneName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void LevelCompleteGivesStarsGoldBestScoreAndUnlocksTheNextLevel()
    {
        Play.Level(0);
        // Three hits give 36 of 36: three stars, 300 bonus gold, the best score saved under its
        // group and level key, and level 1 unlocked, which Next then plays.
        Play.Shoot(3);
        string screen = Play.Run("wait 1", "screen");
        Assert.Contains("StarLevel: [Star3]", screen);
        Assert.Contains("BonusGold: 300", screen);
        Assert.Equal(300, PlayerDataManager.inter.gold);
        Assert.Equal(36, PlayerPrefs.GetInt("LevelBestScore:GroupID0LevelID0"));
        Assert.Equal("True", PlayerPrefs.GetString("LevelUnlock:GroupID0LevelID1"));
        Play.Run("click Next", "wait 0.1");
        Assert.Same(Assets.levels[1], GameController.instance.gameLevel);
    }

    [Fact]
    public void LevelLoseRestartsAndTheRewardVideoGivesTwoMoreShots()
    {
        Play.Level(0);
        // Three misses use all three bullets and fail the level; the reward video gives 2 bullets
        // and closes the popup, two more misses then show Game Over, which the first failure did
        // not, and Restart gives the full 3 bullets back.
        for (int i = 0; i < 3; i++)
        {
            Play.Miss();
        }
        string screen = Play.Run("wait 1", "screen");
        Assert.Contains("Title: Level Failed", screen);
        Assert.DoesNotContain("GameOver", screen);
        screen = Play.Run("click Watch Video: +2 Bullets", "screen");
        Assert.Contains("BulletsLeft: 2", screen);
        Assert.DoesNotContain("Title: Level Failed", screen);
        Play.Miss();
        Assert.Contains("BulletsLeft: 1", Play.Run("screen"));
        Play.Miss();
        Assert.Contains("GameOver: Game Over", Play.Run("wait 1", "screen"));
        Assert.Contains("BulletsLeft: 3", Play.Run("click Restart", "wait 0.1", "screen"));
        for (int i = 0; i < 3; i++)
        {
            Play.Miss();
        }
        Play.Run("click Main Menu", "wait 0.1");
        Assert.Equal("Level", Engine.sceneName);
    }

    [Fact]
    public void BackKeyInALevelReturnsToTheLevelList()
    {
        Play.Level(0);
        var scopeTexture = ShootingPlayerController.instance.redDot.lens.material.mainTexture;
        // Checked with == rather than Assert.NotNull or Assert.Null, because the engine's ==
        // counts a destroyed object as null while the xUnit checks see only the reference; after
        // Escape the scope texture is destroyed though still referenced.
        Assert.True(scopeTexture != null);
        Play.Run("press Escape", "wait 0.1");
        Assert.Equal("Level", Engine.sceneName);
        Assert.True(scopeTexture == null);
    }

    [Fact]
    public void ProgressIsSavedAcrossScenes()
    {
        Play.Level(0);
        Play.Shoot(3);
        // After the 300 gold from three hits, Buy 2 leaves 100, so the second booster costs 200.
        Play.Run("wait 1", "click Main Menu", "wait 0.1", "click Store", "click Buy 2");
        Assert.Equal(100, PlayerDataManager.inter.gold);
        // A fresh ShootingGun given only the prefab's name reads isUnlock back through Load, so
        // Load finds the unlock by that name alone.
        Assets.player.gunControllerPrefab.Unlock();
        string screen = Play.Run("click GameLevel", "screen");
        Assert.Contains("Stars: [Star3]", screen);
        Assert.Equal(1, Count(screen, "Lock: [Lock] (gray)"));
        Play.Run("click 1", "click Play", "wait 0.1");
        // The best score of 36 from the earlier run is still on level 1 after the scene changes.
        Assert.Equal(36, GameController.instance.gameLevel.bestScore);
        Assert.Contains("CountText: 3", Play.Run("screen"));
        var sameItem = new GameObject(Assets.player.gunControllerPrefab.name).AddComponent<ShootingGun>();
        sameItem.Load();
        Assert.True(sameItem.isUnlock);
    }

    [Fact]
    public void BezierFollowerPingPongsAndTheLineIsSpacedByLength()
    {
        Play.Start("Bezier");
        var curve = Play.Find<Cyvotor_BezierCurve>();
        var follower = Play.Find<BezierTest>().transform;
        // At 5 and again at 15 seconds the follower must be within 0.05 of the curve's midpoint.
        Play.Run("wait 5");
        Assert.True(Vector3.Distance(curve.GetPointInCurve(0.5f), follower.position) < 0.05f);
        Play.Run("wait 10");
        Assert.True(Vector3.Distance(curve.GetPointInCurve(0.5f), follower.position) < 0.05f);
        var line = Play.Find<LineRenderer>();
        // The line holds one point per 0.1 of curve length plus the end point: a curveLenght of
        // 2.35 gives 23 + 1 = 24 positions, the last on the curve's end.
        Assert.Equal((int)(curve.curveLenght / 0.1f) + 1, line.positionCount);
        Assert.Equal(curve.GetPointInCurve(1), line.GetPosition(line.positionCount - 1));
    }

    [Fact]
    public void RingTargetMeshIsBuiltAndRemoved()
    {
        Play.Start("Level");
        var target = Assets.target.GetComponentInChildren<ShootingTarget>();
        var renderer = target.roundTargetRenderer;
        // The ring mesh has two vertices per sample per ring, so 5 rings sampled 36 times would
        // give 360, and its first vertex colour is yellow.
        Assert.Equal(target.ringCount * target.sampling * 2, renderer.GetComponent<MeshFilter>().mesh.vertices.Length);
        Assert.Equal(Color.yellow, renderer.GetComponent<MeshFilter>().mesh.colors[0]);
        target.RemoveTargetRenderer();
        // The == check also catches a renderer that was destroyed but is still referenced.
        Assert.True(target.roundTargetRenderer == null);
        Assert.Null(target.GetComponentInChildren<RoundTargetRenderer>());
    }
}
