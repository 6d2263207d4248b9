using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example afresh at "MainMenu", with empty settings and an unpaid store, and
/// reads what the game prints.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        FakeStore.paid = false;
        Console.SetOut(output);
        Program.Boot();
    }

    public void Dispose()
    {
        FakeStore.paid = false;
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
    }

    protected static void Run(params string[] commands)
    {
        foreach (var command in commands) Program.Command(command);
    }

    protected static LevelManager Level => LevelManager.instance;

    protected static Transform Ball => GameObject.Find("Ball").transform;

    protected static float BallSpeed => Ball.GetComponent<PlayerController>().speed;

    /// <summary>How many live objects, pooled ones and prefabs too, have a T.</summary>
    protected static int Copies<T>() => Engine.all.Count(o => o.GetComponent<T>() != null);

    protected static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static string SpriteOf(string name) => GameObject.Find(name).GetComponent<Image>().sprite.name;

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    /// <summary>Starts a run from the main menu: "PlayNow" or "TimeAttack".</summary>
    protected static void Play(string button) => Run("click " + button, "frames 2", "click TapToStart", "frames 1");

    protected static void Tap() => Run("down 270 480", "frames 1", "up", "frames 1");

    protected static T[] Active<T>() => Engine.all.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();

    /// <summary>Puts a reward from the pool just ahead of the ball and lets the ball touch it.</summary>
    protected static PoolObj TakeReward(PoolObjType type)
    {
        var reward = ObjectPoolManager.InstantiatePoolObj(type, Ball.position + new Vector3(0, 0.5f), Quaternion.identity);
        Run("frames 3");
        return reward;
    }

    protected static void EndRun()
    {
        Level.health = 1;
        TakeReward(PoolObjType.REWARD_DIE);
    }
}
