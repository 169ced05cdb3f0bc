/*
 * Builds the bork scene anew for each test, since xUnit makes a fresh instance per test, then
 * plays typed frame lines through Program.Play. Each line starts with a frame count, followed by
 * the keys and axis values applied in those frames; a bare count plays idle frames. The tests
 * check each dog's movement, dash, bark, grab, collision and the camera through component state
 * and the console log. Some tests change PlayerLoop.physicsSteps between plays, so an input frame
 * and the frames after it run different numbers of physics steps.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The bork scene as the example program builds it: dog A (birbControls) at x -3 facing dog B (birbControls1) at x 3.</summary>
public class BorkTests
{
    readonly StringWriter log = new StringWriter();
    readonly Transform a, b;

    public BorkTests()
    {
        Console.SetOut(log);
        Scenes.Bork();
        a = GameObject.Find("Doggo A").transform;
        b = GameObject.Find("Doggo B").transform;
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Matches are counted over everything logged since the constructor redirected Console, so
    /// counts add up across all the test's Play calls.
    /// </summary>
    int Count(string pattern) => Regex.Matches(log.ToString(), pattern).Count;

    [Fact]
    public void EachDogMovesAndTurnsOnItsOwnAxes()
    {
        Program.Play("10 Horizontal=1 Vertical1=1");
        // Ten frames move A from x -3 to -1, which is 0.2 per frame. B, driven only by Vertical1,
        // reaches z 2 facing +z.
        Assert.Equal(-1f, a.position.x, 3);
        Assert.Equal(2f, b.position.z, 3);
        Assert.True(b.forward.z > 0.9f);
        Assert.Equal(true, Get<Animator>("Doggo B").values["IsWalking"]);
        Assert.True(Get<ParticleSystem>("Doggo A dust").isPlaying);
        // One frame with nothing held stops A's dust.
        Program.Play("1");
        Assert.False(Get<ParticleSystem>("Doggo A dust").isPlaying);
    }

    [Fact]
    public void ADashBoostsForDashTimeThenCoolsDownSixSeconds()
    {
        var dog = a.GetComponent<birbControls>();
        PlayerLoop.physicsSteps = 0;
        // The LeftShift frame runs no physics step and the next frame runs one, so moveSpeed is
        // read after a single step.
        Program.Play("1 LeftShift");
        PlayerLoop.physicsSteps = 1;
        Program.Play("1");
        Assert.Equal(15, dog.moveSpeed);
        Assert.Equal(2, Get<Animator>("Doggo A").speed);
        Assert.True(GameObject.Find("Doggo A dash trail").activeSelf);
        Assert.False(GameObject.Find("Doggo A dash icon").activeSelf);
        // Timeline from the press: the dash is over by frame 152, the timer reads 3 at frame 302
        // and is gone at frame 452. The cooldown therefore spans about 300 frames after the dash
        // ends.
        Program.Play("150");
        Assert.Equal(20, dog.moveSpeed);
        Assert.False(GameObject.Find("Doggo A dash trail").activeSelf);
        Program.Play("150");
        Assert.Equal("3", Get<Text>("Doggo A dash timer").text);
        Program.Play("150");
        Assert.False(GameObject.Find("Doggo A dash timer").activeSelf);
        Assert.True(GameObject.Find("Doggo A dash icon").activeSelf);
    }

    [Fact]
    public void NoDashStartsDuringADashOrItsCooldownWhichCountsFromSix()
    {
        var dog = b.GetComponent<birbControls1>();
        PlayerLoop.physicsSteps = 0;
        // JoystickButton10 does for B what LeftShift does for A.
        Program.Play("1 JoystickButton10");
        PlayerLoop.physicsSteps = 1;
        Program.Play("1");
        Assert.Equal(15, dog.moveSpeed);
        // A press one frame into the dash leaves moveSpeed at 15.
        Program.Play("1 JoystickButton10");
        Program.Play("1");
        Assert.Equal(15, dog.moveSpeed);
        Program.Play("149");
        // At frame 153 the dash has ended and the timer reads 6, the start of the cooldown. A
        // press then is refused, so speed stays 20.
        Assert.Equal("6", Get<Text>("Doggo B dash timer").text);
        Program.Play("1 JoystickButton10");
        Program.Play("1");
        Assert.Equal(20, dog.moveSpeed);
    }

    [Fact]
    public void HoldingPWithDogBInRangeBarksAndStunsIt()
    {
        // Eight frames bring A from -3 to -1.4, which is 4.4 from B and inside bark reach. The
        // starting gap of 6 is outside it.
        Program.Play("8 Horizontal=1");
        Program.Play("1 P");
        Assert.Equal("Bork", Get<Animator>("Doggo A").state);
        Assert.Equal(1, Count("spawned Bark particles"));
        Assert.Equal(true, Get<Animator>("Doggo B").values["Stunned"]);
        // Neither dog moves in these 24 frames: A stays at -1.4 and stunned B stays at 3.
        Program.Play("24 Horizontal=1 Horizontal1=-1");
        Assert.Equal(-1.4f, a.position.x, 3);
        Assert.Equal(3f, b.position.x, 3);
        Program.Play("1");
        Assert.True(GameObject.Find("Doggo A bark timer").activeSelf);
    }

    [Fact]
    public void HitsDuringAStunAreIgnoredSoItEndsStunTimeAfterTheFirst()
    {
        // The first hit comes at frame 9 and P is held through frame 108. Stunned is false by
        // frame 160, so hits during the stun did not extend it.
        Program.Play("8 Horizontal=1");
        Program.Play("100 P");
        Assert.Equal(1, Count("stunned"));
        Program.Play("51");
        Assert.Equal(false, Get<Animator>("Doggo B").values["Stunned"]);
    }

    [Fact]
    public void NoNewBarkUntilTheBarkEndsAndNoStunOutOfRange()
    {
        // At the starting 6 apart a bark stuns nothing. A press two frames after the first starts
        // no bark; one 177 frames later does.
        Program.Play("1 P");
        Program.Play("1");
        Program.Play("1 P");
        Assert.Equal(1, Count("spawned Bark particles"));
        Assert.False(Get<Animator>("Doggo B").values.ContainsKey("Stunned"));
        Program.Play("175");
        Program.Play("1 P");
        Assert.Equal(2, Count("spawned Bark particles"));
    }

    [Fact]
    public void BarkParticlesAreRemovedALifetimeAfterTheySpawn()
    {
        // Particles spawned in frame 1 still exist at frame 51 and are gone at frame 52.
        Program.Play("1 P");
        Program.Play("50");
        Assert.NotNull(GameObject.Find("Bark particles"));
        Program.Play("1");
        Assert.Null(GameObject.Find("Bark particles"));
    }

    [Fact]
    public void ReleasingTNearDogBsScruffCatchesIt()
    {
        // Eleven frames put A at -0.8, 3.8 from B. T goes down in a frame without physics and is
        // released in the next. The catch shows after a frame with two physics steps.
        Program.Play("11 Horizontal=1");
        PlayerLoop.physicsSteps = 0;
        Program.Play("1 T");
        Program.Play("1");
        PlayerLoop.physicsSteps = 2;
        Program.Play("1");
        Assert.Equal("Grab", Get<Animator>("Doggo A").state);
        Assert.Equal(1, Count("caught"));
        Assert.True(b.GetComponent<birbControls1>().caught);
        Assert.Equal(true, Get<Animator>("Doggo B").values["Caught"]);
        // Caught B stays at x 3 through ten frames of Horizontal1=-1.
        Program.Play("10 Horizontal1=-1");
        Assert.Equal(3f, b.position.x, 3);
    }

    [Fact]
    public void DogBsBarkAndGrabReachDogA()
    {
        // JoystickButton12 and JoystickButton14 are B's bark and grab, reaching A after B walks
        // eleven frames toward it.
        Program.Play("11 Horizontal1=-1");
        Program.Play("1 JoystickButton12");
        Assert.Equal(true, Get<Animator>("Doggo A").values["Stunned"]);
        Program.Play("1 JoystickButton14");
        Assert.True(a.GetComponent<birbControls>().caught);
        // Caught A stays at -3 through 200 frames of Horizontal=1.
        Program.Play("200 Horizontal=1");
        Assert.Equal(-3f, a.position.x, 3);
    }

    [Fact]
    public void TouchingDogsAreHitAndPushableUntilTheyPartAndWallsUnlockTheirDog()
    {
        // 26 frames at 0.2 per frame would carry A from -3 to 2.2, so it reaches B at 3. Both dogs
        // then show Hit and neither body is kinematic.
        Program.Play("26 Horizontal=1");
        Assert.Equal(true, Get<Animator>("Doggo A").values["Hit"]);
        Assert.Equal(true, Get<Animator>("Doggo B").values["Hit"]);
        Assert.False(a.GetComponent<Rigidbody>().isKinematic);
        Assert.False(b.GetComponent<Rigidbody>().isKinematic);
        // Parting clears B's Hit and makes A kinematic again.
        Program.Play("5 Horizontal=-1 Vertical1=1");
        Assert.Equal(false, Get<Animator>("Doggo B").values["Hit"]);
        Assert.True(a.GetComponent<Rigidbody>().isKinematic);
        // The test expects walking both dogs along z into walls to leave both non-kinematic, and B
        // backing away to lock it again.
        Program.Play("27 Vertical=1 Vertical1=1");
        Assert.False(a.GetComponent<Rigidbody>().isKinematic);
        Assert.False(b.GetComponent<Rigidbody>().isKinematic);
        Program.Play("10 Vertical1=-1");
        Assert.True(b.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void TheCameraBacksOffByTheDogsSpread()
    {
        Program.Play("300");
        // Assert.Equal rounds both values to 3 decimals; the expected distance is 20 + 5.294,
        // about 25.294.
        Assert.Equal(20 + 30 * 3 / 17f, Vector3.Distance(new Vector3(0, 0.5f, 0), GameObject.Find("Camera").transform.position), 3);
    }
}
