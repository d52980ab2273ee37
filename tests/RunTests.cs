/*
 * Plays levels through the Play helpers and checks the run itself: the countdown, driving, jumps,
 * the clock, falls and lives, losing and winning, the rewarded video, pickups, collisions, the
 * camera and the level buttons. Most tests start with Level, either waiting out the countdown or
 * stopping inside it with go false. The clock only starts once the ball passes the start line, so
 * StartClock moves the ball there before any timing check. Seconds reads the on-screen clock back
 * as a number for range checks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using Xunit;
using static Play;

public class RunTests
{
    /// <summary>
    /// Parsing with the invariant culture reads "29.50" the same way on any machine locale.
    /// </summary>
    static float Seconds { get { return float.Parse(Clock, System.Globalization.CultureInfo.InvariantCulture); } }

    static void StartClock()
    {
        // z 12 is past the z 11 start line, so the clock begins on this frame.
        BallAt.position = new Vector3(0, 1, 12);
        Engine.Frame();
    }

    [Fact]
    public void R1_StartSetsUpTheRunAndCountsDown()
    {
        Manager m = Level(go: false);
        Assert.InRange(BallAt.position.x, -0.8f, 0.8f);
        Assert.Equal(2f, BallAt.position.z);
        var flashes = new List<string>();
        // Over 120 frames, records each new non-empty flash text once, which yields the sequence
        // 3, 2, 1, GO.
        for (int i = 0; i < 120; i++)
        {
            string text = Find<Text>("Flash").text;
            if (text != "" && (flashes.Count == 0 || flashes[flashes.Count - 1] != text)) flashes.Add(text);
            Engine.Frame();
        }
        Assert.Equal(new[] { "3", "2", "1", "GO" }, flashes);
        Assert.Equal(0.3f, Ball.m_Rigidbody.drag);
        Assert.Equal(6f, Ball.m_MovePower);
        Assert.Equal(25f, Ball.m_Rigidbody.maxAngularVelocity);
        Assert.Equal("Pack 1 Level 1. Meadow\nBest time: -", Find<Text>("Stat").text);
        Assert.Equal(m.bojatekstaG, Find<Text>("MilesToGo").color);
        Assert.Equal("30.00", Clock);
        Assert.Equal(2, Hearts);
        Assert.Equal(3, JumpIcons);
        Assert.True(Shown("1_1"));
        Assert.False(Shown("2_5"));
    }

    [Fact]
    public void R2_DrivingFollowsTheCameraAndAddsMileage()
    {
        Level();
        Engine.Run(1);
        Rigidbody body = Ball.m_Rigidbody;
        Assert.True(body.velocity.z > 2);
        // Engine pitch is 0.2 plus speed over 30; for example, a speed of 6 gives 0.4. It is
        // checked to two decimals.
        Assert.Equal(0.2f + body.velocity.magnitude / 30, Ball.SFXSound[0].pitch, 2);
        Assert.NotEqual(Quaternion.identity, Find<RectTransform>("SpeedNeedle").rotation);
        Assert.True(Manager.instanca.playerData.mileage > 0);

        Do("axis Horizontal 1", "wait 0.2");
        Assert.True(body.velocity.x > 0);

        Do("axis Horizontal 0", "axis Vertical -1");
        // With reverse held, the next frame must not push the ball backward faster than −2.
        body.velocity = new Vector3(0, 0, -2);
        Engine.Frame();
        Assert.True(body.velocity.z >= -2);
    }

    [Fact]
    public void R3_JumpsAreCountedAndShown()
    {
        Level();
        // At y 0.6 the ball is close enough to the ground to jump.
        BallAt.position = new Vector3(0, 0.6f, 7);
        Do("hold Jump", "wait 0.3", "release Jump");
        Assert.True(BallAt.position.y > 1);
        Do("wait 2");
        // The level starts with three jump icons, and the first jump used one.
        Assert.Equal(2, JumpIcons);
        // A tap let go before the car leaves the ground's reach costs a jump too.
        BallAt.position = new Vector3(0, 0.6f, BallAt.position.z);
        Do("hold Jump", "wait 0.04", "release Jump", "wait 2");
        Assert.Equal(1, JumpIcons);

        // With zero jumps left the icons clear, and a tap plays sound 8 without giving any upward
        // speed.
        Ball.jumps = 0;
        Do("wait 0.02");
        Assert.Equal(0, JumpIcons);
        BallAt.position = new Vector3(0, 0.6f, BallAt.position.z);
        Ball.m_Rigidbody.velocity = Vector3.zero;
        Do("hold Jump", "wait 0.04", "release Jump");
        Assert.True(Ball.SFXSound[8].isPlaying);
        Assert.True(Ball.m_Rigidbody.velocity.y <= 0);
    }

    [Fact]
    public void R4_ClockStartsPastZ11AndWarnsAtTheEnd()
    {
        Level();
        Engine.Run(0.3f);
        Assert.Equal("30.00", Clock);
        StartClock();
        Engine.Run(0.5f);
        // Half a second after the start line, the clock reads between 29.3 and 29.6.
        Assert.InRange(Seconds, 29.3f, 29.6f);
        Assert.False(Ball.SFXSound[7].isPlaying);

        // Taking 19 seconds off leaves about 10.5 seconds, which starts warning sound 7. Because
        // the sound's playback time grows as the clock shrinks, their sum stays near the clock
        // value at the moment the warning began, which is between 10.7 and 10.8.
        Control.ExtraTime(-19);
        Engine.Frame();
        Assert.True(Ball.SFXSound[7].isPlaying);
        Assert.InRange(Ball.SFXSound[7].time + Seconds, 10.7f, 10.8f);
    }

    [Fact]
    public void R5_FallCostsALifeAndRespawnsBack()
    {
        Level();
        // A fall at z 50 costs one of the two hearts and respawns the ball at y 12, z about 20.
        // ColliderTrack is active right after the respawn and off again 1.6 seconds later.
        BallAt.position = new Vector3(0, 1, 50);
        Fall();
        Assert.Equal(1, Hearts);
        Assert.Equal(12f, BallAt.position.y);
        Assert.Equal(20f, BallAt.position.z, 1);
        Assert.True(Manager.instanca.ColliderTrack.activeSelf);
        Engine.Run(1.6f);
        Assert.False(Manager.instanca.ColliderTrack.activeSelf);
        Assert.Equal(1, Hearts);
    }

    [Fact]
    public void R6_LossShowsItsMessageAndRestartRunsAgain()
    {
        Level();
        // Three falls use up both hearts and the last life.
        Fall();
        Fall();
        Fall();
        Assert.True(Shown("Lost"));
        Assert.Equal("You lost your last life. Please try again.", Find<Text>("LostText").text);
        Do("click Restart", "wait 0.04");
        Assert.False(Shown("Lost"));
        Assert.Equal(2, Hearts);
        Assert.Equal("3", Find<Text>("Flash").text);

        Do("wait 2.3");
        StartClock();
        // Removing 40 seconds pushes the clock past zero, which shows the time's-up message and
        // saves mileage.
        Control.ExtraTime(-40);
        Engine.Frame();
        Assert.Equal("Time's up. Level is lost. Please try again.", Find<Text>("LostText").text);
        Assert.True(PlayerPrefs.GetFloat("ml") > 0);
    }

    /// <summary>
    /// Starts the clock, drives for 0.5 seconds, then jumps the ball to z 90 so it crosses the
    /// finish. The run time comes out near half a second.
    /// </summary>
    static void Win()
    {
        StartClock();
        Engine.Run(0.5f);
        BallAt.position = new Vector3(0, 1, 90);
        Engine.Run(0.04f);
    }

    [Fact]
    public void R7_WinCelebratesAndKeepsTheBestTime()
    {
        // A seeded best of 100 is beaten, so the new best of about 0.5 to 0.6 is stored and shown
        // with two decimals.
        Level(before: () => PlayerPrefs.SetFloat("best1_1", 100f));
        Win();
        Assert.Equal("Winner", Find<Text>("Flash").text);
        Assert.True(Shown("Fireworks"));
        Assert.False(Shown("PauseButton"));
        Assert.False(Shown("Winner"));
        Engine.Run(3.1f);
        Assert.True(Shown("Winner"));
        float best = PlayerPrefs.GetFloat("best1_1");
        Assert.InRange(best, 0.5f, 0.6f);
        Assert.Equal(string.Format("{0:0.00}", best), Manager.instanca.bestTime);

        // A seeded 0.25 is faster than the run, so the stored best stays 0.25.
        Level(before: () => PlayerPrefs.SetFloat("best1_1", 0.25f));
        Assert.Contains("Best time: 0.25", Find<Text>("Stat").text);
        Win();
        Assert.Equal(0.25f, PlayerPrefs.GetFloat("best1_1"));
    }

    [Fact]
    public void R8_RewardedVideoRestartsWithMoreOnce()
    {
        Level();
        Fall();
        Fall();
        Fall();
        // The lost panel stays up for about 1.6 seconds while the video plays. The level then
        // restarts with infinite lives and jumps and a clock of 330 instead of 30.
        Do("click WatchVideo");
        Assert.True(Shown("Lost"));
        Do("wait 1.6");
        Assert.False(Shown("Lost"));
        Assert.True(Shown("InfiniteLives"));
        Assert.True(Shown("InfiniteJumps"));
        Assert.Equal("330.00", Clock);
        Assert.Equal(330f, Manager.instanca.inicijalnaStoperica);

        // A normal restart after that goes back to 30 seconds and two hearts, so the bonus applies
        // once.
        Manager.instanca.youLostOnRestartLevelClick();
        Do("wait 0.02");
        Assert.Equal("30.00", Clock);
        Assert.Equal(2, Hearts);
    }

    [Fact]
    public void R9_PickupsAddTimeLivesAndJumpsUpToTen()
    {
        Level();
        StartClock();
        float before = Seconds;
        Control.ExtraTime(5);
        Engine.Frame();
        // The gain is just under 5 because a frame of time passes before the clock is read.
        Assert.InRange(Seconds - before, 4.9f, 5f);
        // Twelve of each pickup leave nine hearts and ten jump icons.
        for (int i = 0; i < 12; i++)
        {
            Control.ExtraLife();
            Control.ExtraJump();
        }
        Engine.Frame();
        Assert.Equal(9, Hearts);
        Assert.Equal(10, JumpIcons);
    }

    [Fact]
    public void R10_CollisionPlaysTheHitAndSparks()
    {
        Level(go: false);
        // Retagging the track as movingbox makes the ball's contact with it count as a hit.
        GameObject.Find("Track").tag = "movingbox";
        Engine.Run(0.5f);
        Assert.True(Find<ParticleSystem>("Sparks").plays > 0);
        Assert.True(Shown("Sparks"));
        Assert.True(Ball.SFXSound[1].isPlaying);
        Assert.True(Manager.instanca.metalImpact.isPlaying);
    }

    [Fact]
    public void R11_CameraFollowsSlowWhilePausedOrOver()
    {
        Level(go: false);
        FreeLookCam cam = Find<FreeLookCam>("Camera");
        Engine.Frame();
        // The camera follows at speed 6 during the countdown, at 35 while running, and at 6 again
        // after a fall.
        Assert.Equal(6f, cam.m_MoveSpeed);
        Do("wait 2.3");
        Assert.Equal(35f, cam.m_MoveSpeed);
        Fall();
        Assert.Equal(6f, cam.m_MoveSpeed);
    }

    [Fact]
    public void R12_SelectedLevelButtonPulses()
    {
        Level(go: false);
        // Over 30 frames the selected Level1 label's font size reaches both 8 and 16, while
        // Level2's stays at 14.
        var sizes = new HashSet<int>();
        for (int i = 0; i < 30; i++)
        {
            Engine.Frame();
            sizes.Add(Find<Text>("Level1Label").fontSize);
            Assert.Equal(14, Find<Text>("Level2Label").fontSize);
        }
        Assert.Contains(8, sizes);
        Assert.Contains(16, sizes);
        Assert.Same(Find<Button>("Level1"), Button.selected);
    }

    [Fact]
    public void ZeroMeansUnlimitedLivesJumpsAndAnUpwardClock()
    {
        // PlayRandom shows no heart or jump icons and a clock that counts up from zero. A jump
        // still works with no icons, and a fall respawns the ball at height 12 without the lost
        // panel.
        Level("PlayRandom");
        Assert.True(Shown("InfiniteLives"));
        Assert.Equal(0, Hearts);
        Assert.Equal(0, JumpIcons);
        StartClock();
        Engine.Run(0.5f);
        Assert.InRange(Seconds, 0.4f, 0.6f);
        BallAt.position = new Vector3(0, 0.6f, 8);
        Do("hold Jump", "wait 0.1", "release Jump");
        Assert.True(Ball.m_Rigidbody.velocity.y > 0);
        Fall();
        Assert.False(Shown("Lost"));
        Assert.Equal(12f, BallAt.position.y);
    }
}
