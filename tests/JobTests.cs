/*
 * Drives the game through scripted clicks, pointer moves and frame steps, one test per feature a
 * player reaches, and checks the level, the ball, stored preferences and which UI is shown.
 * Several tests rebuild the menu by resetting the engine and booting again after changing stored
 * preferences. Purchases succeed or fail by the fake store's paid flag. Tests that need a run
 * start it with Play and finish it with EndRun.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>One test for each of the game's jobs, as a player reaches it.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void MainMenuShowsTheStoredSoundAndHidesPremiumOnceOwned()
    {
        Assert.Equal("SoundOn", SpriteOf("Sound"));
        Assert.True(Shown("Premium"));
        PrefManager.SetSound(false);
        PrefManager.SetHasPremium(true);
        // Resetting and booting again rebuilds the menu, so it reads the sound and premium values
        // just stored.
        Engine.Reset();
        Program.Boot();
        Assert.Equal("SoundOff", SpriteOf("Sound"));
        Assert.False(Shown("Premium"));
    }

    [Fact]
    public void SoundButtonFlipsTheSettingAndClicksPlayOnlyWhileOn()
    {
        // Rate serves here as a button that plays the click sound. Its store-page effect is
        // checked in its own test.
        Run("click Rate");
        Assert.Contains("PlayOneShot click", output.ToString());
        Run("click Sound");
        Assert.False(PrefManager.IsSound());
        Assert.Equal("SoundOff", SpriteOf("Sound"));
        // Clearing the captured output makes the next check see only what the second Rate click
        // wrote.
        output.GetStringBuilder().Clear();
        Run("click Rate");
        Assert.DoesNotContain("PlayOneShot", output.ToString());
    }

    [Fact]
    public void PlayNowStartsALivesRunWithTheBallStill()
    {
        // A lives run begins with 3 lives, 4 holds and the ball at height 0, waiting behind the
        // tap-to-start prompt.
        Run("click PlayNow", "frames 30");
        Assert.Equal(GameMode.NORMAL, Level.currentGameMode);
        Assert.Equal(3, Level.health);
        Assert.Equal(4, Level.hold);
        Assert.Equal(0f, Ball.position.y);
        Assert.True(Shown("TapToStart"));
    }

    [Fact]
    public void TimeAttackCountsDownToGameOver()
    {
        Play("TimeAttack");
        Assert.Equal(GameMode.TIMER, Level.currentGameMode);
        // After 60 frames the timer reads 119 from its start of 120, so one second passes every 60
        // frames.
        Run("frames 60");
        Assert.Equal("119", TextOf("Timer"));
        // 120 seconds is 7200 frames. 60 plus 7150 frames is 7210, which passes the limit, so the
        // run is over.
        Run("frames 7150");
        Assert.Equal(LevelManager.State.GAME_OVER, Level.currentGameState);
        Assert.Equal("Time Attack", TextOf("TimeAttackLabel"));
    }

    [Fact]
    public void TapToStartRollsTheBallAndTurnsInputOn()
    {
        Run("click PlayNow", "frames 2", "click TapToStart");
        Assert.Equal(Player.START_SPEED, BallSpeed);
        Assert.True(GameObject.Find("InputController").GetComponent<InputController>().active);
        Assert.False(Shown("TapToStart"));
        Run("frames 30");
        // A range rather than an exact height allows for frame timing over the 30 frames at start
        // speed.
        Assert.InRange(Ball.position.y, 1.5f, 1.9f);
    }

    [Fact]
    public void DragSteersTheBallWithinTheBoard()
    {
        Play("TimeAttack");
        // A 96-pixel drag right from the screen centre at x 270 moves the ball 1 unit sideways.
        Run("down 270 480", "frames 1", "move 366 480", "up", "frames 3");
        Assert.Equal(1f, Ball.position.x, 2);
        // A drag across all 540 pixels would overshoot, so the ball stops at half the board width
        // minus 0.3.
        Run("down 0 480", "frames 1", "move 540 480", "up", "frames 3");
        Assert.Equal(Constants.GAME_BOARD_WIDTH / 2f - 0.3f, Ball.position.x, 3);
    }

    [Fact]
    public void BlockGroupsSpawnAboveTheCameraAndGoBackToThePoolBelowIt()
    {
        Play("TimeAttack");
        Run("frames 2000");
        var cameraY = Camera.main.transform.position.y;
        var groups = Active<BlockGroup>();
        // At least one group reaches 10 units above the camera. None lies more than 10.5 below it,
        // because groups that fall out of view are removed.
        Assert.True(groups.Max(g => g.position.y + g.height) >= cameraY + 10f);
        Assert.All(groups, g => Assert.True(g.position.y + g.height >= cameraY - 10.5f));
        // The camera follows 3 units above the ball.
        Assert.Equal(Ball.position.y + 3f, cameraY, 1);
        // Pool copies stay between 6 and 20 after 2000 frames, so objects are reused rather than
        // added without end.
        Assert.InRange(Copies<BlockGroup>(), 6, 20);
        Assert.InRange(Copies<RewardPoolObj>(), 5, 20);
        Assert.Empty(Active<DieReward>());
    }

    [Fact]
    public void TouchingABlockAddsItsValueHidesItAndBursts()
    {
        Play("TimeAttack");
        // Takes the lowest block at x 0, which the ball rolling straight up touches first. The
        // score starts at 0, so that block's value becomes the whole score.
        var block = Active<Block>().Where(b => b.transform.position.x == 0f).OrderBy(b => b.transform.position.y).First();
        var value = block.value;
        Run("frames 50");
        Assert.True(block.used);
        Assert.Equal(value, Level.currentScore);
        Assert.Equal(value.ToString(), TextOf("Score"));
        Assert.Equal(value.ToString(), GameObject.Find("BallScore").GetComponent<TextMesh>().text);
        Assert.True(Shown("Burst(Clone)"));
        // The burst effect is gone within 40 more frames.
        Run("frames 40");
        Assert.False(Shown("Burst(Clone)"));
    }

    [Fact]
    public void RewardsChangeNewBlocksOrCostALife()
    {
        Play("PlayNow");
        Level.currentScore = 1000;
        var plus = TakeReward(PoolObjType.REWARD_PLUS);
        Assert.False(plus.gameObject.activeSelf);
        Assert.Equal(BlockMode.PLUS, Level.currentBlockMode);
        var before = Active<BlockGroup>();
        // Only groups that appear after the plus reward are checked. While that mode lasts, their
        // block values stay from 1 to 5.
        Run("frames 120");
        var spawned = Active<BlockGroup>().Except(before).ToArray();
        Assert.NotEmpty(spawned);
        Assert.All(spawned.SelectMany(g => g.GetComponentsInChildren<Block>()), b => Assert.InRange(b.value, 1, 5));
        // Each die reward costs one of the 3 lives, and the third one ends the run.
        TakeReward(PoolObjType.REWARD_DIE);
        Assert.Equal(2, Level.health);
        TakeReward(PoolObjType.REWARD_DIE);
        Assert.Equal(1, Level.health);
        TakeReward(PoolObjType.REWARD_DIE);
        Assert.Equal(LevelManager.State.GAME_OVER, Level.currentGameState);
    }

    [Fact]
    public void DoubleTapSpendsAHoldAndStopsTheBallUntilRelease()
    {
        Play("TimeAttack");
        // Two taps make a double tap, which spends one of the 4 holds and leaves 3, both in the
        // level and in the HUD.
        Tap();
        Tap();
        Assert.Equal(3, Level.hold);
        Assert.Equal("3", TextOf("Holds"));
        var y = Ball.position.y;
        Run("frames 30");
        Assert.Equal(y, Ball.position.y);
        // A single tap releases the hold, and the ball climbs again within two frames.
        Tap();
        Run("frames 2");
        Assert.True(Ball.position.y > y);
    }

    [Fact]
    public void PauseStopsTheRunAndResumeGoesOn()
    {
        Play("TimeAttack");
        // Height and timer are read only after the pause, so both must stay fixed while paused.
        Run("frames 30", "click Pause");
        var y = Ball.position.y;
        var timer = Level.timer;
        Run("frames 30");
        Assert.Equal(y, Ball.position.y);
        Assert.Equal(timer, Level.timer);
        Run("click Resume", "frames 30");
        Assert.True(Ball.position.y > y);
        Assert.True(Level.timer < timer);
    }

    [Fact]
    public void GameOverSavesTheScoreAndShowsTheTopScores()
    {
        Play("PlayNow");
        Level.currentScore = 7;
        EndRun();
        // A run ending at 7 is saved as the only lives-mode top score. Its tile shows today's date
        // as dd/MM/yyyy.
        Assert.Equal(7, PrefManager.GetTopScores(GameMode.NORMAL).Single().score);
        Assert.Equal("Score : 7", TextOf("CurrentScore"));
        Assert.Equal("7", TextOf("TileScore1"));
        Assert.Equal(DateTime.Now.ToString("dd/MM/yyyy"), TextOf("TileDate1"));
        // The current run's tile is Bold, while the high-score view uses Regular.
        Assert.Equal("Bold", GameObject.Find("TileScore1").GetComponent<UnityEngine.UI.Text>().font.name);
        Assert.False(Shown("TimeAttackLabel"));
        Assert.True(Shown("TryAgain"));
    }

    [Fact]
    public void TryAgainReplaysTheModeAndMainMenuGoesBack()
    {
        Play("PlayNow");
        var groups = Copies<BlockGroup>();
        EndRun();
        Run("click TryAgain", "frames 1");
        Assert.False(Shown("TopScorePanel"));
        Assert.Equal(GameMode.NORMAL, Level.currentGameMode);
        Assert.Equal(3, Level.health);
        // Checked with at least, because the pool may grow across a retry.
        Assert.True(Copies<BlockGroup>() >= groups);
        EndRun();
        Run("click MainMenu", "frames 1");
        Assert.True(Shown("PlayNow"));
        Assert.False(Shown("TopScorePanel"));
    }

    [Fact]
    public void HighScoreShowsTheLivesModeList()
    {
        // Scores are kept per mode, so the timer-mode 30 stays out of the lives list. With two
        // scores, a third tile stays hidden.
        PrefManager.CheckAndSaveTheScore(5, GameMode.NORMAL);
        PrefManager.CheckAndSaveTheScore(9, GameMode.NORMAL);
        PrefManager.CheckAndSaveTheScore(30, GameMode.TIMER);
        Run("click HighScore");
        Assert.Equal("9", TextOf("TileScore1"));
        Assert.Equal("5", TextOf("TileScore2"));
        Assert.Equal("Regular", GameObject.Find("TileScore1").GetComponent<UnityEngine.UI.Text>().font.name);
        Assert.False(Shown("Tile3"));
        Assert.False(Shown("CurrentScore"));
        Assert.False(Shown("TryAgain"));
        Assert.False(Shown("TimeAttackLabel"));
    }

    [Fact]
    public void ShopBundlesAddLivesAndHolds()
    {
        Play("PlayNow");
        // While the store is unpaid, the purchase fails, lives stay at 3 and the shop stays open.
        Run("click Shop", "click threelife");
        Assert.Contains("Purchase failed", output.ToString());
        Assert.Equal(3, Level.health);
        Assert.True(Shown("ShopPanel"));
        var shop = SharedUIManager.instance.shopPanelScript;
        // A completed purchase whose id matches no bundle changes nothing and leaves the shop
        // open.
        shop.OnProductPurchaseComplete(new Product { definition = new ProductDefinition { id = "unknown" } });
        Assert.Equal(3, Level.health);
        Assert.True(Shown("ShopPanel"));
        FakeStore.paid = true;
        Run("click threelife");
        // The three-life bundle adds 3 to the starting 3 and closes the shop. The seven-hold
        // bundle then adds 7 to 4, giving 11.
        Assert.Equal(6, Level.health);
        Assert.Equal("x6", TextOf("Lives"));
        Assert.False(Shown("ShopPanel"));
        Run("click Shop", "click sevenhold");
        Assert.Equal(11, Level.hold);
        Run("click Shop", "click Close");
        Assert.False(Shown("ShopPanel"));
    }

    [Fact]
    public void PremiumPurchaseIsStoredAndHidesItsButton()
    {
        // This first click fails, since the store is not yet paid.
        Run("click Premium");
        Assert.False(PrefManager.HasPremiumVersion());
        FakeStore.paid = true;
        Run("click Premium");
        Assert.True(PrefManager.HasPremiumVersion());
        Assert.False(Shown("Premium"));
    }

    [Fact]
    public void RateOpensTheStorePage()
    {
        Run("click Rate");
        // The store link is built from the application's own identifier.
        Assert.Contains("OpenURL market://details?id=" + Application.identifier, output.ToString());
    }

    [Fact]
    public void TutorialFlickTurnsAPageAndSlowReleaseSnapsToTheNearest()
    {
        // A quick 300-pixel flick to the left turns to page 2. The 90 frames let the page settle
        // at x 0.
        Run("frames 2", "down 400 480", "frames 1", "move 100 480", "frames 1", "up", "frames 90");
        Assert.Equal("Selected", SpriteOf("Dot2"));
        Assert.Equal("Unselected", SpriteOf("Dot1"));
        Assert.Equal(0f, GameObject.Find("Page2").transform.position.x);
        // Held 60 frames before release, the drag is slow, yet 300 pixels still snaps forward to
        // page 3.
        Run("down 400 480", "frames 1", "move 100 480", "frames 60", "up", "frames 90");
        Assert.Equal("Selected", SpriteOf("Dot3"));
        Assert.Equal(0f, GameObject.Find("Page3").transform.position.x);
    }

    [Fact]
    public void HudFollowsTheRun()
    {
        Play("PlayNow");
        Assert.Equal("x3", TextOf("Lives"));
        Assert.False(Shown("Timer"));
        // The HUD text updates from the level fields without any frame stepped.
        Level.hold = 2;
        Level.health = 5;
        Level.currentScore = 12;
        Assert.Equal("2", TextOf("Holds"));
        Assert.Equal("x5", TextOf("Lives"));
        Assert.Equal("12", TextOf("Score"));
        EndRun();
        Run("click MainMenu", "frames 1");
        Play("TimeAttack");
        // Time attack hides the lives and shows the full 120-second timer instead.
        Assert.False(Shown("Lives"));
        Assert.Equal("120", TextOf("Timer"));
    }
}
