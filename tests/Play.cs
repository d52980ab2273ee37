/*
 * Test harness that starts the game from the menu and steps it with typed commands. Launch resets
 * the engine and fixes the random seed, then runs optional setup before scene 0 loads so that
 * prefs written there are read at startup, and finishes with one frame. Do forwards commands, Find
 * and Shown locate named objects, and the remaining accessors reach into the running level through
 * Manager.instanca. Parallel test runs are disabled because every test drives this one shared
 * engine.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Ball;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the example does: a fresh launch on the menu, then typed commands.</summary>
static class Play
{
    public static void Launch(Action before = null)
    {
        Scenes.Register();
        Engine.Reset();
        // The fixed seed makes generated tracks and other random content repeat from run to run.
        UnityEngine.Random.InitState(5);
        if (before != null) before();
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Scenes.Command(c);
    }

    public static T Find<T>(string name)
    {
        // GameObject.Find returns null for a missing or inactive object, so this throws rather
        // than returning a default.
        return GameObject.Find(name).GetComponent<T>();
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static MainMenu Menu { get { return Engine.Active<MainMenu>().Single(); } }
    public static BallUserControl Control { get { return Manager.instanca.ball; } }
    public static Ball Ball { get { return Manager.instanca.ball.GetComponent<Ball>(); } }
    public static Transform BallAt { get { return Manager.instanca.ball.transform; } }

    /// <summary>Clicks a play button, waits for the level, and with go waits out the countdown.</summary>
    public static Manager Level(string button = "Play", bool go = true, Action before = null)
    {
        Launch(before);
        Do("click " + button);
        // The first run lets the level load, and the second waits out the 2.3-second countdown
        // only when go is true.
        Engine.Run(0.1f);
        Engine.Run(go ? 2.3f : 0f);
        return Manager.instanca;
    }

    public static string Clock { get { return Find<UnityEngine.UI.Text>("Clock").text; } }

    /// <summary>
    /// Counts only Heart0 to Heart9, so the result is never more than ten.
    /// </summary>
    public static int Hearts { get { return Enumerable.Range(0, 10).Count(i => Shown("Heart" + i)); } }

    public static int JumpIcons { get { return Enumerable.Range(0, 10).Count(i => Shown("JumpIcon" + i)); } }

    /// <summary>Drops the ball below the fall line for one frame.</summary>
    public static void Fall()
    {
        // Places the ball five units below najnizatacka while keeping its z, so one frame is
        // enough to register the fall.
        BallAt.position = new Vector3(0, Manager.instanca.najnizatacka - 5, BallAt.position.z);
        Engine.Frame();
    }

    public static string Output(Action action)
    {
        TextWriter old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        // The console is restored even if the action throws.
        try { action(); } finally { Console.SetOut(old); }
        return writer.ToString();
    }
}
