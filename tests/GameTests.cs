/*
 * Loads a scene through the example's Game host, plays typed lines into it, and checks Game.Status
 * along with the manager's private fields, which are read by reflection. Place writes dial
 * rotations directly, so a test can put the dials at chosen distances from their targets without
 * playing axis input. Each test calls Game.Load first, because the engine's state carries over
 * from one test to the next.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test loads a scene through the example's scene list and plays typed lines into it.</summary>
public class GameTests
{
    /// <summary>
    /// Reads a private instance field of the loaded manager; a name that the manager does not
    /// declare makes GetField return null, and the call then throws.
    /// </summary>
    static object Field(string name) => Game.Manager.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Game.Manager);

    /// <summary>
    /// Each dial's target is the rotation z that is stored in the manager's own field for it.
    /// </summary>
    static float Target(string dial) => (float)Field(dial == "adS" ? "aclearT" : "uclearT");

    /// <summary>Turns each dial so that its rotation z is the given offset from its target, toward 0.</summary>
    static void Place(float a, float u)
    {
        foreach (var (dial, offset) in new[] { ("adS", a), ("udS", u) })
        {
            // The offset is taken toward 0, so z stays within -1 to 1; for example, a target of
            // 0.5 with offset 0.08 gives 0.42, and a target of -0.5 gives -0.42.
            var z = Target(dial) > 0 ? Target(dial) - offset : Target(dial) + offset;
            // A turn about Z has z = sin(angle/2), so the angle is 2·asin(z), turned from radians
            // to degrees.
            Game.Objects[dial].transform.rotation = Quaternion.AngleAxis(2f * MathF.Asin(z) * 180f / MathF.PI, Vector3.forward);
        }
    }

    static void Play(params string[] lines)
    {
        // A false return means the line was not read and nothing was played, so the assert keeps a
        // mistyped line from passing silently.
        foreach (var line in lines) Assert.True(Game.Play(line));
    }

    [Theory]
    [InlineData("adS", "aTod", 0.707f)]
    [InlineData("udS", "uTodown", 0.766f)]
    public void DialTurnsWithItsAxisOnlyWhileTimeRuns(string dial, string axis, float z)
    {
        Game.Load("gameH");
        Play($"0.5 {axis}=1");
        // On the title screen time is frozen, so half a second of full axis leaves the dial
        // unturned.
        Assert.Equal(0f, Game.Objects[dial].transform.rotation.z);
        Play("0.02 Space", $"0.5 {axis}=1");
        // With time running, the same half second turns the dial; 0.707 is sin 45°, a 90° turn.
        Assert.Equal(z, Game.Objects[dial].transform.rotation.z, 0.002f);
    }

    [Theory]
    [InlineData("gameE", "noiseVol=1 aniVol=1")]
    [InlineData("gameH", "noiseVol=0 aniVol=1")]
    public void TitleScreenWaitsWithTimeFrozen(string scene, string volumes)
    {
        Game.Load(scene);
        Play("1");
        Assert.Equal($"scene={scene} time=0 title=on ani=AniOne noise=- {volumes} A=0.000 U=0.000", Game.Status());
        Assert.NotEqual(Target("adS"), Target("udS"));
    }

    [Theory]
    [InlineData("gameE")]
    [InlineData("gameH")]
    public void SpaceStartsOneRoundOnly(string scene)
    {
        Game.Load(scene);
        Play("0.02 Space");
        Assert.StartsWith($"scene={scene} time=1 title=off ani=AniOne", Game.Status());
        Assert.False(Game.Objects["spacebObj"].GetComponent<Renderer>().enabled);
        var count = (int)Field("clearS");
        Place(0f, 0f);
        // Holding Space for half a second with both dials on target must add exactly 5 checks to
        // clearS, so the held key does not start a new round.
        Play("0.5 Space");
        Assert.Equal(count + 5, (int)Field("clearS"));
    }

    [Fact]
    public void AnimationLoopsItsFramesWhileTimeRuns()
    {
        Game.Load("gameE");
        Play("0.02 Space");
        foreach (var sprite in new[] { "AniTwo", "AniThr", "AniFor", "AniFiv", "AniSix", "AniSev", "AniEig", "AniOne" })
        {
            // Each 0.2 s steps one sprite; eight steps come back to AniOne.
            Play("0.2");
            Assert.Equal(sprite, Game.Objects["aniObj"].GetComponent<SpriteRenderer>().sprite.name);
        }
    }

    /// <summary>Each case places A and U far, near or on target for one check, after a check on target.</summary>
    [Theory]
    [InlineData("gameH")]
    [InlineData("gameE")]
    public void FeedbackTellsHowCloseBothDialsAre(string scene)
    {
        // Each case gives the places of A and U, the expected noise sprite with its volume and the
        // animation volume, and the change to clearS, where -1 means a drop to 0.
        var cases = new[]
        {
            ("on on", "Glaspr 0 1", +1), ("near on", "thrspr 0.3 0.7", 0), ("on near", "thrspr 0.5 0.5", -1),
            ("on far", "twospr 1 0", -1), ("near near", "twospr 0.5 0.5", -1), ("near far", "onespr 1 0", -1),
            ("far on", "twospr 0.3 0.7", -1), ("far near", "onespr 0.5 0.5", -1), ("far far", "basicspr 1 0", -1),
        };
        var offsets = new System.Collections.Generic.Dictionary<string, float> { ["on"] = 0f, ["near"] = 0.08f, ["far"] = 0.3f };
        Game.Load(scene);
        Play("0.02 Space");
        foreach (var (dials, shown, count) in cases)
        {
            Place(0f, 0f);
            Play("0.1");
            var before = (int)Field("clearS");
            Place(offsets[dials.Split(' ')[0]], offsets[dials.Split(' ')[1]]);
            Play("0.1");
            var s = shown.Split(' ');
            Assert.Contains($"noise={s[0]} noiseVol={s[1]} aniVol={s[2]}", Game.Status());
            Assert.Equal(count < 0 ? 0 : before + count, (int)Field("clearS"));
        }
    }

    [Fact]
    public void WinInGameHReturnsToTitleWithTheSameTargets()
    {
        Game.Load("gameH");
        Place(0f, 0f);
        // Playing 0.02 s and then 0.96 s comes to 0.98 s, still inside the round; the 0.04 s after
        // it crosses one second.
        Play("0.02 Space", "0.96");
        Assert.Contains("time=1 title=off", Game.Status());
        Play("0.04");
        Assert.Contains("time=0 title=on ani=AniSix noise=thrspr noiseVol=0 aniVol=1", Game.Status());
        Assert.True(Game.Objects["titfor"].GetComponent<Renderer>().enabled);
        Play("0.02 Space");
        // The targets are kept, so dials left on target read as on target in the new round.
        Assert.Contains("time=1 title=off ani=AniSix noise=Glaspr", Game.Status());
    }

    [Fact]
    public void WinInGameELoadsGameHOneSecondLater()
    {
        Game.Load("gameE");
        var drawn = Target("adS");
        Play("0.02 Space");
        // In gameE, Space draws new targets.
        Assert.NotEqual(drawn, Target("adS"));
        Place(0f, 0f);
        // Playing 1.1 s and then 0.98 s comes to 2.08 s: the title is back but the scene is still
        // gameE, and the next 0.02 s loads gameH.
        Play("1.1", "0.98");
        Assert.Contains("scene=gameE time=1 title=on", Game.Status());
        Play("0.02");
        Assert.StartsWith("scene=gameH time=0 title=on ani=AniOne noise=- noiseVol=0 aniVol=1", Game.Status());
    }

    [Theory]
    [InlineData("gameE")]
    [InlineData("gameH")]
    public void EscapeQuits(string scene)
    {
        // QuitRequested is static and Game.Play stops playing frames while it is set, so it is
        // cleared before and after the test to keep other tests from being cut short.
        Engine.QuitRequested = false;
        Game.Load(scene);
        Play("0.02 Escape");
        Assert.True(Engine.QuitRequested);
        Engine.QuitRequested = false;
    }
}
