/*
 * Checks the game's rules on the live objects. Each test starts the program in a scene through
 * Play.Start, loads or builds what it needs, and then either calls GameController, targets,
 * boosters, ranks and tweens directly or types shell lines through Play.Run, which also fails the
 * test on any logged engine error. Game must run before LiveTarget and Aim, since both read the
 * instances of the scene that Game loads. GetFrieData, HavePlayerWin and Scenes.Rank are private
 * and reached by reflection through their names as strings, so renaming them breaks these tests
 * only at run time.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, checked on the objects the program makes and joins.
public class RuleTests
{
    /// <summary>
    /// Finds private and protected instance members only; the static Scenes.Rank lookup needs its
    /// own flags.
    /// </summary>
    const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;

    // From the level menu into Scene01 with this level, as the Play and Battle buttons do.
    // Takes a picker, as Play.Start makes the assets anew.
    static GameController Game(System.Func<GameLevel> pick)
    {
        Play.Start("Level");
        // Both player slots get new players before the load, so the loaded game starts with no
        // round scores or round wins.
        GameController.mPlayer = new ShootingPlayer();
        GameController.oPlayer = new ShootingPlayer();
        var level = pick();
        Play.Load(level);
        // Assert.Same checks reference identity: the loaded game holds the very level handed to
        // Play.Load through the static prefab field.
        Assert.Same(level, GameController.instance.gameLevel);
        return GameController.instance;
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Unity's Vector3 == compares within a tiny distance, so float rounding in curve and tween
        // results still passes.
        Assert.True(expected == actual, "expected " + expected + ", got " + actual);
    }

    static ShootingTarget LiveTarget()
    {
        // GetComponentInChildren returns the first active match, so after the piercing test adds a
        // copy this still returns the original front target.
        return GameController.instance.targetSetting.GetComponentInChildren<ShootingTarget>();
    }

    static FireData Aim()
    {
        var player = ShootingPlayerController.instance;
        // Calls the controller's private GetFrieData with no arguments and reads back the rings,
        // targets and hit points for the current aim.
        return (FireData)typeof(ShootingPlayerController).GetMethod("GetFrieData", Hidden).Invoke(player, null);
    }

    [Fact]
    public void StarsOnlyRiseAndBestScoreOnlyWhenHigher()
    {
        Play.Start("Level");
        var level = Assets.levels[2];
        // Reads the saved star and best score first, so the asserts below start from stored
        // values.
        level.LoadData();
        level.SetStar(2);
        // A lower star after 2 is ignored: stars only rise.
        level.SetStar(1);
        Assert.Equal(2, level.starCount);
        Assert.Equal(2, level.GetStar());
        level.SetStar(3);
        Assert.Equal(3, level.GetStar());

        // SetBestScore returns true only for a strictly higher score: 30 is new, then 30 again and
        // 29 both return false.
        Assert.True(level.SetBestScore(30));
        Assert.False(level.SetBestScore(30));
        Assert.False(level.SetBestScore(29));
        level.GetBestScore();
        Assert.Equal(30, level.bestScore);
        Assert.True(level.SetBestScore(31));
        // Reloading still gives 31, so the new best was saved and not only held in the field.
        level.LoadData();
        Assert.Equal(31, level.bestScore);
    }

    [Fact]
    public void UnlockFollowsThePremiseNotTheLevelsOwnFlag()
    {
        Play.Start("Level");
        var gated = new GameObject("Gated").AddComponent<GameLevel>();
        Assets.Set(gated, "m_isUnlock", true);
        Assets.Set(gated, "m_unlockPremise", Assets.levels[1]);
        // The level's own flag is true, but its premise, level 1, is still locked, so the level
        // reads as locked.
        Assert.False(gated.isUnlock);
        // Unlocking the level after level 0 unlocks level 1, the premise, which unlocks the gated
        // level.
        Assets.levels[0].UnlockNextLevel();
        Assert.True(gated.isUnlock);
        Assets.Set(gated, "m_isUnlock", false);
        // With its own flag now false the level stays unlocked, so the premise alone decides.
        Assert.True(gated.isUnlock);
    }

    [Fact]
    public void NextLevelRunsThroughTheGroupThenTheNextGroupThenEnds()
    {
        Play.Start("Level");
        Assert.Same(Assets.levels[1], Assets.levels[0].GetNextLevel());
        Assert.Same(Assets.levels[2], Assets.levels[1].GetNextLevel());
        // Level 2 is the last, so there is no next level.
        Assert.Null(Assets.levels[2].GetNextLevel());
    }

    [Fact]
    public void SceneNameIsTheLevelsOwnThenTheGroupsElseEmpty()
    {
        Play.Start("Level");
        Assert.Equal("Scene01", Assets.levels[0].loadSceneName);
        // An empty name is what Play.Load turns into "Scene01".
        Assert.Equal("", Assets.levels[2].loadSceneName);
        Assert.Equal("Scene01", Assets.battleLevel.loadSceneName);
        // The level's own scene name wins over the group's.
        Assets.Set(Assets.levels[0], "m_sceneName", "Bezier");
        Assert.Equal("Bezier", Assets.levels[0].loadSceneName);
    }

    // Level1: 3 bullets, star scores 12 / 24 / 36; the last bullet has been fired.
    [Theory]
    [InlineData(36, 3, 300)]
    [InlineData(35, 2, 200)]
    [InlineData(12, 1, 100)]
    [InlineData(11, 0, 0)]
    public void OutOfBulletsCompletesByStarTierOrLoses(int score, int stars, int gold)
    {
        var game = Game(() => Assets.levels[0]);
        int goldBefore = PlayerDataManager.inter.gold;
        // Three shots fired equal Level1's three bullets, so this NextRound ends the level. For
        // example, 35 reaches 24 but not 36, giving 2 stars and 200 gold, while 11 is under 12 and
        // loses with no gold.
        game.gamingData.fireCount = 3;
        game.gamingData.gameScore = score;
        game.NextRound();

        var expected = stars > 0 ? GameController.GameStatus.LevelComplete : GameController.GameStatus.LevelLose;
        Assert.Equal(expected, game.gameStatus);
        Assert.Equal(stars, game.gamingData.starLevel);
        Assert.Equal(gold, game.gamingData.bounsGold);
        // The bonus is added to the player's saved gold.
        Assert.Equal(gold, PlayerDataManager.inter.gold - goldBefore);
        Assert.Equal(stars, Assets.levels[0].GetStar());
        Assets.levels[1].LoadData();
        // Level 2 unlocks only when the level is won.
        Assert.Equal(stars > 0, Assets.levels[1].isUnlock);
        // The player controller is off, so no more shots can be taken after the end.
        Assert.False(game.playerController.enabled);
        // Lets the game run a little so that errors from its end-of-level work fail the test
        // through Play.Run.
        Play.Run("wait 1.2");
    }

    [Fact]
    public void NextRoundEndsBulletAndTimeGamesByTheirOwnRules()
    {
        var game = Game(() => Assets.levels[0]);
        game.gamingData.fireCount = 1;
        game.gamingData.gameScore = 35;
        // One of three bullets is fired and the score is under the top star, so play goes on and
        // the round count moves to 1.
        game.NextRound();
        Assert.Equal(GameController.GameStatus.Gaming, game.gameStatus);
        Assert.Equal(1, game.gamingData.roundCount);
        game.gamingData.fireCount = 2;
        game.gamingData.gameScore = 36;
        // 36 reaches the third star before the bullets run out, which ends the level early.
        game.NextRound();
        Assert.Equal(GameController.GameStatus.LevelComplete, game.gameStatus);
        Assert.Equal(3, game.gamingData.starLevel);

        // Level2 is timed: firing more than its bullet limit doesn't end it, three stars do.
        game = Game(() => Assets.levels[1]);
        // Ten shots are more than the bullet limit, yet play goes on below 36 on this timed level.
        game.gamingData.fireCount = 10;
        game.gamingData.gameScore = 35;
        game.NextRound();
        Assert.Equal(GameController.GameStatus.Gaming, game.gameStatus);
        game.gamingData.gameScore = 36;
        game.NextRound();
        Assert.Equal(GameController.GameStatus.LevelComplete, game.gameStatus);
        // Three stars pay 300 gold here as on Level1.
        Assert.Equal(300, game.gamingData.bounsGold);
    }

    // A battle set is 12 shots; the round goes to the higher score, a tie to both. The match goes
    // on until the trailing player can't catch up or the last round is played.
    [Theory]
    [InlineData(new[] { 50, 50 }, new[] { 40, 40 }, true, false)]
    [InlineData(new[] { 50, 40, 40 }, new[] { 40, 50, 50 }, false, true)]
    [InlineData(new[] { 45, 45, 45 }, new[] { 45, 45, 45 }, true, true)]
    public void BattleSetsDecideRoundAndMatchWinners(int[] mScores, int[] oScores, bool mWins, bool oWins)
    {
        var game = Game(() => Assets.battleLevel);
        int goldBefore = PlayerDataManager.inter.gold;
        int winsBefore = PlayerDataManager.inter.winCount;
        bool winnerSetAtStatus = false;
        // Records at each status change whether mPlayer.isWin already holds the expected value.
        // The last change is to LevelComplete, so the assert after the loop shows the winner was
        // set before that event.
        game.onGameStatusChange += status => winnerSetAtStatus = GameController.mPlayer.isWin == mWins;
        for (int round = 0; round < mScores.Length; round++)
        {
            Assert.Equal(GameController.GameStatus.Gaming, game.gameStatus);
            Assert.Equal(round, game.gamingData.roundCount);
            // Eleven NextRound calls each count one shot in the set; the twelfth, after the scores
            // are set, closes the set and resets the count to 0.
            for (int shot = 0; shot < 11; shot++)
            {
                game.NextRound();
            }
            Assert.Equal(11, game.gamingData.setFireCount);
            GameController.mPlayer.SetRoundScore(round, mScores[round]);
            GameController.oPlayer.SetRoundScore(round, oScores[round]);
            game.NextRound();
            Assert.Equal(0, game.gamingData.setFireCount);
            // A tie gives the round to both players: with 45 against 45 each round, both win the
            // match, and the player still gets the win count and 300 gold.
            Assert.Equal(mScores[round] >= oScores[round], GameController.mPlayer.GetRoundWin(round));
            Assert.Equal(mScores[round] <= oScores[round], GameController.oPlayer.GetRoundWin(round));
        }

        Assert.Equal(GameController.GameStatus.LevelComplete, game.gameStatus);
        Assert.Equal(mWins, GameController.mPlayer.isWin);
        Assert.Equal(oWins, GameController.oPlayer.isWin);
        Assert.True(winnerSetAtStatus);
        Assert.Equal(mWins ? 1 : 0, PlayerDataManager.inter.winCount - winsBefore);
        Assert.Equal(mWins ? 300 : 0, PlayerDataManager.inter.gold - goldBefore);
        Play.Run("wait 1.2");
    }

    // Round wins as "m/o" per round; true when the trailing player can't catch up.
    [Theory]
    [InlineData(0, "100", "000", false)]
    [InlineData(1, "110", "000", true)]
    [InlineData(1, "000", "110", true)]
    public void HavePlayerWinWhenTheTrailingPlayerCannotCatchUp(int round, string mWins, string oWins, bool decided)
    {
        var game = Game(() => Assets.battleLevel);
        // The round index is that of the round just played: after round 1 a 2 to 0 lead can't be
        // caught, but after round 0 a 1 to 0 lead can.
        game.gamingData.roundCount = round;
        // The win strings are read up to maxRound, so they must be at least that long.
        for (int i = 0; i < ShootingPlayer.maxRound; i++)
        {
            if (mWins[i] == '1')
            {
                GameController.mPlayer.SetRoundWin(i);
            }
            if (oWins[i] == '1')
            {
                GameController.oPlayer.SetRoundWin(i);
            }
        }
        var method = typeof(GameController).GetMethod("HavePlayerWin", Hidden);
        Assert.Equal(decided, (bool)method.Invoke(game, null));
    }

    [Fact]
    public void RingBandsScoreFromTheCentreAndNothingPastTheRim()
    {
        Game(() => Assets.levels[0]);
        var target = LiveTarget();
        var centre = target.transform.position;
        // Rings fall in 0.2 bands from the centre: 0 and 0.19 give 12, 0.25 gives 10, 0.45 gives
        // 9, and 0.65 gives 8. The diagonal (0.6, 0.6) is about 0.85 out and gives 7, and 1.05 is
        // past the rim and gives 0. No band scores 11.
        Assert.Equal(12, target.GetRing(centre));
        Assert.Equal(12, target.GetRing(centre + new Vector3(0.19f, 0, 0)));
        Assert.Equal(10, target.GetRing(centre + new Vector3(0, 0.25f, 0)));
        Assert.Equal(9, target.GetRing(centre + new Vector3(-0.45f, 0, 0)));
        Assert.Equal(8, target.GetRing(centre + new Vector3(0, -0.65f, 0)));
        Assert.Equal(7, target.GetRing(centre + new Vector3(0.6f, 0.6f, 0)));
        Assert.Equal(0, target.GetRing(centre + new Vector3(1.05f, 0, 0)));

        // A Mesh target returns its set score wherever it is hit, even 3 units off centre.
        target.targetType = ShootingTargetType.Mesh;
        target.score = 5;
        Assert.Equal(5, target.GetRing(centre + new Vector3(3, 0, 0)));
    }

    [Fact]
    public void RingPositionLiesInsideThatRingsBand()
    {
        Game(() => Assets.levels[0]);
        var target = LiveTarget();
        var centre = target.transform.position;
        int[] rings = { 12, 10, 9, 8, 7 };
        // Ring i of the list must land between i*0.2 and (i+1)*0.2 from the centre, with 1e-4 of
        // slack. There are twenty draws per ring, since the position is random; Game's Play.Start
        // seeds Random with 1, so the draws repeat from run to run.
        for (int i = 0; i < rings.Length; i++)
        {
            for (int draw = 0; draw < 20; draw++)
            {
                var point = target.GetRingPosition(rings[i]);
                float distance = Vector3.Distance(point, centre);
                Assert.InRange(distance, i * 0.2f - 1e-4f, (i + 1) * 0.2f + 1e-4f);
                // The point stays in the target's plane, matching z to four decimal places.
                Assert.Equal(centre.z, point.z, 4);
            }
        }
        // 11 isn't one of the bands, and asking for it gives Vector3.zero.
        Near(Vector3.zero, target.GetRingPosition(11));
    }

    [Fact]
    public void PiercingTargetAddsTheRingsOfTheTargetBehind()
    {
        Game(() => Assets.levels[0]);
        var front = LiveTarget();
        // A copy of the front target under the same parent, placed 5 units further along local z
        // at the same height.
        var back = Object.Instantiate(front.gameObject, GameController.instance.targetSetting.transform).GetComponent<ShootingTarget>();
        back.transform.localPosition = new Vector3(0, 1.37f, 5);

        var blocked = Aim();
        // Without piercing only the front target is hit: one centre hit scores 12.
        Assert.Equal(12, blocked.ring);
        Assert.Equal(new[] { front }, blocked.targets);

        // The hits come in scene order: the nearer target still stops the shot when it is later.
        front.transform.localPosition = new Vector3(0, 1.37f, 10);
        Assert.Equal(new[] { back }, Aim().targets);
        front.transform.localPosition = new Vector3(0, 1.37f, 0);

        // With piercing both centres score: 12 + 12 = 24. The hit points follow the shot outward,
        // so the second has the larger z.
        front.isPuncture = true;
        var pierced = Aim();
        Assert.Equal(24, pierced.ring);
        Assert.Equal(new[] { front, back }, pierced.targets);
        Assert.Equal(2, pierced.targetPositions.Count);
        Assert.True(pierced.targetPositions[1].z > pierced.targetPositions[0].z);

        // A real shot scores the same 24 that Aim reports.
        Play.Shoot();
        Assert.Equal(24, GameController.instance.gamingData.gameScore);
    }

    [Fact]
    public void BulletWindResistanceKeepsSeventyPercentOfTheWind()
    {
        var game = Game(() => Assets.levels[2]);
        // A unit wind to the right, so the hit point drifts along x.
        game.gameWind = new ShootingWind { direction = Vector3.right, intensity = 1 };
        var bullet = ShootingPlayerController.instance.bulletPrefab;
        Assert.Equal(30, bullet.windResistance.value);
        // The hit x is measured at resistance 30, then 0, then 100. The drift scales as (100 −
        // value) / 100: 30 keeps 0.7 of the full drift and 100 leaves none. The bullet prefab
        // keeps the last value set here.
        float resisted = Aim().targetPositions[0].x;
        bullet.windResistance.value = 0;
        float full = Aim().targetPositions[0].x;
        bullet.windResistance.value = 100;
        float none = Aim().targetPositions[0].x;

        Assert.True(full > 0.05f);
        Assert.Equal(0.7f, resisted / full, 3);
        Assert.Equal(0f, none, 4);
    }

    [Fact]
    public void AShotThatHitsNothingRecordsAMissPoint()
    {
        var game = Game(() => Assets.levels[0]);
        // Turning off the target setting hides every target, so the shot hits nothing.
        game.targetSetting.gameObject.SetActive(false);
        var miss = Aim();
        Assert.Empty(miss.targets);
        Assert.Equal(0, miss.ring);
        Assert.Single(miss.targetPositions);
        var eye = ShootingPlayerController.instance.mainCamera.transform.position;
        // The miss point lies 100 units from the camera.
        Assert.Equal(100f, Vector3.Distance(eye, miss.targetPositions[0]), 2);

        // A real miss shows "MISS", adds no score, and still counts as a fired shot.
        Play.Shoot();
        Assert.Equal("MISS", UI_GameUI.instance.hitScoreText.text);
        Assert.Equal(0, game.gamingData.gameScore);
        Assert.Equal(1, game.gamingData.fireCount);
    }

    [Fact]
    public void BoosterCountNeverGoesBelowZeroAndIsSaved()
    {
        Play.Start("Level");
        var booster = Assets.boosters[1];
        booster.Load();
        Assert.Equal(0, booster.count);
        booster.ChangeCount(1);
        // 1 − 3 is kept at 0, not −2, and that 0 is saved.
        booster.ChangeCount(-3);
        Assert.Equal(0, booster.count);
        // The −1 default tells a saved 0 apart from a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("BoosterCountMaxZoom", -1));
        booster.ChangeCount(2);
        Assert.Equal(2, PlayerPrefs.GetInt("BoosterCountMaxZoom"));
        PlayerPrefs.SetInt("BoosterCountMaxZoom", 5);
        // Load reads the count from PlayerPrefs, so a value written outside the booster shows up.
        booster.Load();
        Assert.Equal(5, booster.count);
    }

    [Fact]
    public void BoosterSlotSpendsOneOnlyOnceAndAnEmptySlotCannotBeUsed()
    {
        Play.Start("Scene01");
        PlayerPrefs.SetInt("BoosterCountScoreBouns", 2);
        // The wait lets Scene01 build its booster slots before the click spends one of the two
        // ScoreBouns.
        Play.Run("wait 0.1", "click ScoreBouns");
        var player = ShootingPlayerController.instance;
        Assert.True(player.useScoreBouns);
        Assert.Equal(1, PlayerPrefs.GetInt("BoosterCountScoreBouns"));

        // A second click on an active booster spends nothing more, and UseBooster returns false.
        Play.Run("click ScoreBouns");
        Assert.Equal(1, PlayerPrefs.GetInt("BoosterCountScoreBouns"));
        var slots = UI_GameUI.instance.GetComponentsInChildren<UI_GameUI_GameBoosterUI>();
        Assert.False(System.Array.Find(slots, s => s.booster.type == ShootingGameBooster.BoosterType.ScoreBouns).UseBooster());

        // MaxZoom has a count of 0, so clicking neither turns it on nor changes the count.
        Play.Run("click MaxZoom");
        Assert.False(player.useMaxZoom);
        Assert.Equal(0, PlayerPrefs.GetInt("BoosterCountMaxZoom"));
        Assert.False(System.Array.Find(slots, s => s.booster.type == ShootingGameBooster.BoosterType.MaxZoom).UseBooster());
    }

    [Fact]
    public void BattleStageIsTheOneTheWinsFallIn()
    {
        Play.Start("Level");
        var ranks = Play.Find<BattleStageManager>();
        int index = -1;
        // Wins fill each stage's stars in turn. Bronze takes wins 0 to 2, so 3 wins is Gold's star
        // 0 and 9 wins is Gold's star 6.
        Assert.Equal("Bronze", ranks.GetStage(0, ref index).icon.name);
        Assert.Equal(0, index);
        Assert.Equal("Bronze", ranks.GetStage(2, ref index).icon.name);
        Assert.Equal(2, index);
        Assert.Equal("Gold", ranks.GetStage(3, ref index).icon.name);
        Assert.Equal(0, index);
        Assert.Equal("Gold", ranks.GetStage(9, ref index).icon.name);
        Assert.Equal(6, index);

        // Bronze 3, Silver 3, then no 0-star stage: past the last, the last stage's top star.
        var rank = typeof(Scenes).GetMethod("Rank", BindingFlags.Static | BindingFlags.NonPublic);
        ranks.battleStages[1] = (BattleStage)rank.Invoke(null, new object[] { "Silver", 3 });
        // 4 wins are 3 in Bronze plus 1, which gives Silver's star 1.
        Assert.Equal("Silver", ranks.GetStage(4, ref index).icon.name);
        Assert.Equal(1, index);
        Assert.Equal("Silver", ranks.GetStage(10, ref index).icon.name);
        Assert.Equal(2, index);
    }

    [Fact]
    public void BezierOrdersAndTheCurvePicksTheOrderByPointCount()
    {
        Vector3 p0 = Vector3.zero, p1 = new Vector3(0, 2, 0), p2 = new Vector3(2, 2, 0), p3 = new Vector3(2, 0, 0);
        // Linear at 0.5 is the midpoint (0, 1, 0).
        Near(p0, Cyvotor_BezierCurveTools.GetBezierCurvePoint(p0, p1, 0));
        Near(new Vector3(0, 1, 0), Cyvotor_BezierCurveTools.GetBezierCurvePoint(p0, p1, 0.5f));
        Near(p1, Cyvotor_BezierCurveTools.GetBezierCurvePoint(p0, p1, 1));
        Near(p0, Cyvotor_BezierCurveTools.GetBezierCurvePoint(p0, p1, p2, 0));
        // Quadratic at 0.5 weights the points 0.25, 0.5 and 0.25, which gives 0.5·(0,2) +
        // 0.25·(2,2) = (0.5, 1.5).
        Near(new Vector3(0.5f, 1.5f, 0), Cyvotor_BezierCurveTools.GetBezierCurvePoint(p0, p1, p2, 0.5f));
        Near(p2, Cyvotor_BezierCurveTools.GetBezierCurvePoint(p0, p1, p2, 1));
        Near(p0, Cyvotor_BezierCurveTools.GetBezierCurvePoint(p0, p1, p2, p3, 0));
        // Cubic at 0.5 weights the points 1/8, 3/8, 3/8 and 1/8, which gives (1, 1.5). At 0.25 the
        // weights are 27/64, 27/64, 9/64 and 1/64, which gives (0.3125, 1.125).
        Near(new Vector3(1, 1.5f, 0), Cyvotor_BezierCurveTools.GetBezierCurvePoint(p0, p1, p2, p3, 0.5f));
        Near(new Vector3(0.3125f, 1.125f, 0), Cyvotor_BezierCurveTools.GetBezierCurvePoint(p0, p1, p2, p3, 0.25f));
        Near(p3, Cyvotor_BezierCurveTools.GetBezierCurvePoint(p0, p1, p2, p3, 1));

        Play.Start("Bezier");
        var curve = Play.Find<Cyvotor_BezierCurve>();
        var points = curve.points;
        // The Bezier scene's curve has these four points, and the number of points picks the
        // order: three give the quadratic result and two the linear one.
        Near(new Vector3(1, 1.5f, 0), curve.GetPointInCurve(0.5f));
        curve.points = new[] { points[0], points[1], points[2] };
        Near(new Vector3(0.5f, 1.5f, 0), curve.GetPointInCurve(0.5f));
        curve.points = new[] { points[0], points[1] };
        Near(new Vector3(0, 1, 0), curve.GetPointInCurve(0.5f));
    }

    [Fact]
    public void PositionTweenCallsItsFinishCallbacksAfterScaledTimeAndMayPlayAgain()
    {
        Play.Start("Bezier");
        var tween = new GameObject("Mover").AddComponent<Cyvotor_PositionTween>();
        tween.toVector = new Vector3(0, 0, 6);
        tween.animationTime = 0.5f;
        int finished = 0;
        // On the first finish the callback plays again from 6 toward 12, so the finish callback
        // may start the tween anew.
        tween.AddOnFinished(() =>
        {
            finished++;
            if (finished == 1)
            {
                tween.fromVector = tween.toVector;
                tween.toVector = new Vector3(0, 0, 12);
                tween.Play();
            }
        });
        // At half time scale, half a second of waiting takes the 0.5 s tween halfway, to z 3 of 6.
        // After 1.05 s it has finished once and the replay has begun, and after 2.15 s both runs
        // are done.
        Time.timeScale = 0.5f;
        tween.Play();

        Play.Run("wait 0.5");
        Assert.Equal(0, finished);
        Assert.Equal(3f, tween.transform.position.z, 2);
        Play.Run("wait 0.55");
        Assert.Equal(1, finished);
        Assert.InRange(tween.transform.position.z, 6f, 7f);
        Play.Run("wait 1.1");
        Assert.Equal(2, finished);
        Near(new Vector3(0, 0, 12), tween.transform.position);
    }

    [Fact]
    public void TweenRuntimeAppliesPosesAndDisablesItselfWhenDone()
    {
        Play.Start("Bezier");
        var runtime = new GameObject("Pose").AddComponent<Cyvotor_TweenRuntime>();
        runtime.enabled = false;
        runtime.animationTime = 0.5f;
        runtime.tweens.Add(new Cyvotor_TweenRuntime.Tween { type = Cyvotor_TweenRuntime.TweenType.LocalPosition, toVector = new Vector3(0, 2, 0) });
        runtime.tweens.Add(new Cyvotor_TweenRuntime.Tween { type = Cyvotor_TweenRuntime.TweenType.LocalScale, fromVector = Vector3.one, toVector = new Vector3(3, 3, 3) });
        var pose = runtime.transform;

        // Halfway poses both tweens: position goes from zero to (0, 1, 0) and scale from 1 to 2.
        // The position tween has no fromVector set, and it starts from zero.
        runtime.PlayAtTime(0.25f);
        Near(new Vector3(0, 1, 0), pose.localPosition);
        Near(new Vector3(2, 2, 2), pose.localScale);
        // PlayAtTime only sets the pose: the component stays off and the pose holds through the
        // wait.
        Play.Run("wait 0.2");
        Assert.False(runtime.enabled);
        Near(new Vector3(0, 1, 0), pose.localPosition);

        // Play turns the component on and resets the pose to the start.
        runtime.Play();
        Assert.True(runtime.enabled);
        Near(Vector3.zero, pose.localPosition);
        Play.Run("wait 0.25");
        Assert.True(runtime.enabled);
        Assert.Equal(1f, pose.localPosition.y, 2);
        // Past the 0.5 s end it turns itself off and leaves the final position and scale.
        Play.Run("wait 0.3");
        Assert.False(runtime.enabled);
        Near(new Vector3(0, 2, 0), pose.localPosition);
        Near(new Vector3(3, 3, 3), pose.localScale);
    }
}
