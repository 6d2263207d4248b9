/*
 * Checks the rules the feature tests rest on: how the pool hands out objects and grows, how top
 * scores are ordered and fill tiles, when a double tap counts, how resume restores state, how long
 * reward modes last, how the tutorial snaps, and how values blend into colours. Several tests call
 * game classes directly rather than through clicks. One sets a private field by reflection to
 * build a case the scene lacks.
 */
using System;
using System.Linq;
using System.Reflection;
using MyNamespace;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void PoolGivesTheAskedIdOrARandomOneGrowsAndRefusesAnUnknownType()
    {
        // Id -1 asks for a random id.
        PoolObj Take(int id) => ObjectPoolManager.InstantiatePoolObj(PoolObjType.BLOCK_GROUP, new Vector3(), Quaternion.identity, id);
        var given = Enumerable.Range(0, 5).Select(_ => (BlockGroupPoolObj)Take(1)).ToArray();
        Assert.All(given, g => Assert.Equal(1, g.id));
        // Five requests for id 1 return five distinct objects, so the pool grows when no free one
        // is left.
        Assert.Equal(5, given.Distinct().Count());
        // Forty random requests yield ids 0 and 1 and nothing else.
        Assert.Equal(new[] { 0, 1 }, Enumerable.Range(0, 40).Select(_ => ((BlockGroupPoolObj)Take(-1)).id).Distinct().OrderBy(id => id));
        // BLOCK is a type this call refuses, so it throws.
        Assert.Throws<Exception>(() => ObjectPoolManager.InstantiatePoolObj(PoolObjType.BLOCK, new Vector3(), Quaternion.identity));
    }

    [Fact]
    public void TopScoresKeepTheBestFiveInOrderMarkTheCurrentOneAndNeedEnoughTiles()
    {
        // Six scores are saved. The lowest, 1, drops out, leaving the best five in descending
        // order.
        foreach (var score in new[] { 4, 9, 1, 7, 3, 8 }) PrefManager.CheckAndSaveTheScore(score, GameMode.TIMER);
        var scores = PrefManager.GetTopScores(GameMode.TIMER).ToList();
        Assert.Equal(new[] { 9, 8, 7, 4, 3 }, scores.Select(s => s.score));
        var panel = SharedUIManager.instance.topScorePanelScript;
        panel.Init(new TopScorePanelScript.ViewModel(true) { currentScore = 7, topScoreList = scores });
        var fonts = Enumerable.Range(1, 5).Select(i => GameObject.Find("TileScore" + i).GetComponent<Text>().font.name);
        // Only the tile matching the current score, 7 in third place, is Bold.
        Assert.Equal(new[] { "Regular", "Regular", "Bold", "Regular", "Regular" }, fonts);
        // A sixth entry needs more tiles than the panel has, so Init throws.
        scores.Add(new TopScoreAndDate());
        Assert.Throws<Exception>(() => panel.Init(new TopScorePanelScript.ViewModel(true) { topScoreList = scores }));
    }

    [Fact]
    public void DoubleTapNeedsTwoQuickClicksCloseTogether()
    {
        Play("TimeAttack");
        int doubles = 0;
        Action count = () => doubles++;
        InputController.OnDoubleTouch += count;
        try
        {
            Tap();
            // A press held 30 frames is too long to count as a tap.
            Run("down 270 480", "frames 30", "up", "frames 30");
            Tap();
            // Two taps 30 frames apart are too far apart in time.
            Run("frames 30");
            Tap();
            // A second tap moved 120 pixels is too far from the first.
            Run("down 270 480", "frames 1", "move 270 600", "frames 1", "up", "frames 30");
            Assert.Equal(0, doubles);
            Tap();
            // A move of 86 pixels still counts, giving the only double tap.
            Run("down 270 480", "frames 1", "move 356 480", "frames 1", "up", "frames 1");
            Assert.Equal(1, doubles);
        }
        finally
        {
            InputController.OnDoubleTouch -= count;
        }
    }

    [Fact]
    public void DoubleTapWithNoHoldsLeftDoesNothing()
    {
        Play("TimeAttack");
        // With no holds left, the hold count stays at 0 and the ball keeps climbing.
        Level.hold = 0;
        Tap();
        Tap();
        var y = Ball.position.y;
        Run("frames 10");
        Assert.Equal(0, Level.hold);
        Assert.True(Ball.position.y > y);
    }

    [Fact]
    public void ResumeReturnsToTheStateBeforePause()
    {
        // Resuming before the ball starts returns to WAITING at speed 0. Resuming mid-play returns
        // to PLAYING at start speed.
        Run("click PlayNow", "frames 2", "click Pause", "click Resume");
        Assert.Equal(LevelManager.State.WAITING, Level.currentGameState);
        Assert.Equal(0f, BallSpeed);
        Run("click TapToStart", "click Pause", "click Resume");
        Assert.Equal(LevelManager.State.PLAYING, Level.currentGameState);
        Assert.Equal(Player.START_SPEED, BallSpeed);
    }

    [Fact]
    public void RewardModeReturnsToNormalAfterTenToFourteenSeconds()
    {
        Play("TimeAttack");
        TakeReward(PoolObjType.REWARD_MINUS);
        // At 585 frames, 9.75 seconds, minus mode is still on. By 905 frames, about 15 seconds, it
        // is back to normal.
        Run("frames 585");
        Assert.Equal(BlockMode.MINUS, Level.currentBlockMode);
        Run("frames 320");
        Assert.Equal(BlockMode.NORMAL, Level.currentBlockMode);
    }

    [Fact]
    public void TutorialSnapsBackUnderHalfAPageAndNeedsADotForEachPage()
    {
        // A slow 200-pixel drag is too short, so it snaps back to page 1.
        Run("frames 2", "down 400 480", "frames 1", "move 200 480", "frames 60", "up", "frames 90");
        Assert.Equal(0f, GameObject.Find("Page1").transform.position.x);
        Assert.Equal("Selected", SpriteOf("Dot1"));
        var indicator = new GameObject("Dots").AddComponent<StepScrollerIndicatorScript>();
        var images = new[] { new GameObject("A").AddComponent<Image>(), new GameObject("B").AddComponent<Image>() };
        // Two dots are fewer than the tutorial's pages, so assigning the panel throws.
        typeof(StepScrollerIndicatorScript).GetField("images", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(indicator, images);
        var panel = GameObject.Find("TutorialScroll").GetComponent<TutorialScrollPanel>();
        Assert.Throws<Exception>(() => indicator.tutorialScrollPanel = panel);
    }

    [Fact]
    public void ValueToColorSpreadsTheColoursOverTheRange()
    {
        Color red = new Color(1, 0, 0), white = new Color(1, 1, 1), green = new Color(0, 1, 0);
        var colors = new[] { red, white, green };
        Color At(int value) => Utils.ValueToColor(value, new Vector2(-5, 5), colors);
        Assert.Equal(red, At(-5));
        Assert.Equal(white, At(0));
        Assert.Equal(green, At(5));
        // Values past the top of the range clamp to the last colour.
        Assert.Equal(green, At(9));
        // -3 lies 0.2 into the 10-unit range. Across two colour gaps that is 0.4, between red and
        // white, so green is 0.4.
        Assert.Equal(0.4f, At(-3).g, 4);
        // 2 lies 0.7 into the range, which is 1.4 gaps, 0.4 from white toward green, so red falls
        // to 0.6.
        Assert.Equal(0.6f, At(2).r, 4);
    }
}
