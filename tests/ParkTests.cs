/*
 * Builds the park scene anew for each test and plays typed frame lines through Program.Play. The
 * tests check the start of the level, walking, barking, sprinting, wading, the bird, flocks,
 * quitting, the leash, the ball and the leg line. Like the bork tests, the constructor redirects
 * Console so Count can match the sound and event lines logged since. Most tests first play a
 * Return frame to start the level; the flock, quit and ball tests run without it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The park scene as the example program builds it, played from typed lines.</summary>
public class ParkTests
{
    readonly StringWriter log = new StringWriter();

    public ParkTests()
    {
        Console.SetOut(log);
        Scenes.Park();
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    int Count(string pattern) => Regex.Matches(log.ToString(), pattern).Count;

    [Fact]
    public void StartingTheLevelTriggersTheUIAndSwitchesTheDogOnOnce()
    {
        Program.Play("1 Return");
        var ui = Get<Animator>("UI");
        Assert.Equal(true, ui.values["NextLevel"]);
        Assert.True(Get<PlayerMove>("Dog").enabled);
        // Clearing the recorded values lets the idle frame and the Mouse0 frame show that neither
        // triggers NextLevel again.
        ui.values.Clear();
        Program.Play("1");
        Program.Play("1 Mouse0");
        Assert.Empty(ui.values);
    }

    [Fact]
    public void WalkingMovesAndTurnsTheDogWithItsAnimationAndSteps()
    {
        Program.Play("1 Return");
        Program.Play("10 Horizontal=1");
        Transform dog = GameObject.Find("Dog").transform;
        Assert.Equal(3f, dog.position.x, 3);
        Assert.Equal(1f, dog.forward.x, 3);
        Assert.Equal(true, Get<Animator>("Dog").values["IsWalking"]);
        Assert.Equal(1f, Get<Animator>("Dog").values["Forward"]);
        Assert.Equal(true, Get<Animator>("Tail").values["Running"]);
        Assert.Equal(1, Count("Dog plays step"));
    }

    [Fact]
    public void ReleasingSpaceBarks()
    {
        Program.Play("1 Return");
        // Space is held for one frame and released in the next; the bark shows after the release.
        Program.Play("1 Space");
        Program.Play("1");
        Assert.Equal("DogBark", Get<Animator>("Dog").state);
        Assert.Equal(1, Count("Dog plays bark"));
    }

    [Fact]
    public void SprintRunsAt24WithTrailsThatRunDownAfterRelease()
    {
        Program.Play("1 Return");
        // The trails stay on after release while their time shrinks below 0.18. They are all off
        // by frame 12.
        Program.Play("1 LeftShift");
        var move = Get<PlayerMove>("Dog");
        var trails = move.renderers.Select(r => r.GetComponent<TrailRenderer>()).ToList();
        Assert.Equal(24, move.moveSpeed);
        Assert.All(trails, t => Assert.True(t.enabled));
        Program.Play("5");
        Assert.Equal(15, move.moveSpeed);
        Assert.All(trails, t => Assert.True(t.enabled && t.time < 0.18f));
        Program.Play("6");
        Assert.All(trails, t => Assert.False(t.enabled));
    }

    [Fact]
    public void WadingSplashesOnEntryOnlyOnceTheLastSplashHasEnded()
    {
        Program.Play("1 Return");
        // Every splash sits at y 0. Leaving and re-entering within eight frames adds no plunge;
        // after 20 idle frames the same moves plunge again.
        Program.Play("25 Horizontal=-1");
        Assert.Equal(1, Count("Water plays plunge"));
        Assert.True(Count("Water plays splash") > 0);
        var splashes = PlayerLoop.objects.Where(o => o.name == "Splash").ToList();
        Assert.NotEmpty(splashes);
        Assert.All(splashes, s => Assert.Equal(0f, s.transform.position.y));
        Program.Play("4 Horizontal=1");
        Program.Play("4 Horizontal=-1");
        Assert.Equal(1, Count("Water plays plunge"));
        Program.Play("20");
        Program.Play("4 Horizontal=1");
        Program.Play("4 Horizontal=-1");
        Assert.Equal(2, Count("Water plays plunge"));
    }

    [Fact]
    public void AScaredBirdFliesToTheFarthestZoneAndStopsAfterItsSteps()
    {
        Program.Play("1 Return");
        // The flutter count is kept here to show that no flutter plays once the bird lands.
        Program.Play("14 Horizontal=1");
        int flutters = Count("Bird plays flutter");
        GameObject bird = GameObject.Find("Bird");
        var agent = bird.GetComponent<NavMeshAgent>();
        Assert.Equal(true, bird.GetComponent<Animator>().values["Flying"]);
        Assert.Equal(new Vector3(40, 0.2f, 40), agent.destination);
        // By frame 615 the bird sits exactly on its destination but is not yet stopped. By frame
        // 865 it is stopped and grounded.
        Program.Play("600");
        Assert.Equal(agent.destination, bird.transform.position);
        Assert.False(agent.isStopped);
        Program.Play("250");
        Assert.True(agent.isStopped);
        Assert.Equal(false, bird.GetComponent<Animator>().values["Flying"]);
        Assert.Equal(flutters, Count("Bird plays flutter"));
        // Raising the bird 5 units sets the model's Flying again within one frame.
        bird.transform.position += new Vector3(0, 5, 0);
        Program.Play("1");
        Assert.Equal(true, Get<Animator>("Bird model").values["Flying"]);
    }

    [Fact]
    public void EachFlockIsCopiedOnceToARandomPoint()
    {
        // One frame yields the scene's Flock plus a single copy, placed in x -73 to 113 and z -57
        // to 72 at a fixed y of -0.24.
        Program.Play("1");
        var flocks = PlayerLoop.objects.Where(o => o.name == "Flock").ToList();
        Assert.Equal(2, flocks.Count);
        Vector3 spawned = flocks[1].transform.position;
        Assert.InRange(spawned.x, -73, 113);
        Assert.InRange(spawned.z, -57, 72);
        Assert.Equal(-0.24f, spawned.y);
    }

    [Fact]
    public void EscapeQuits()
    {
        Program.Play("1 Escape");
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void TheLeashCountsOnlyWhenKGoesDownAsTheContactBegins()
    {
        Program.Play("1 Return");
        // K held through the seven-frame approach and the next frame logs no grab. After walking
        // away and back, one K frame logs the first grab and starts the Leash particles.
        Program.Play("7 K Vertical=-1");
        Program.Play("1 K");
        Assert.Equal(0, Count("Grabbed the leash"));
        Program.Play("4 Vertical=1");
        Program.Play("4 Vertical=-1");
        Program.Play("1 K");
        Assert.Equal(1, Count("Grabbed the leash 1 times"));
        Assert.True(Get<ParticleSystem>("Leash").isPlaying);
    }

    [Fact]
    public void UPicksUpTheBallOnlyAtTheBlepAndIThrowsIt()
    {
        Transform ball = GameObject.Find("Ball").transform;
        ball.position += new Vector3(5, 0, 0);
        Program.Play("1 U");
        Assert.Null(ball.parent);
        ball.position -= new Vector3(5, 0, 0);
        Program.Play("1");
        Program.Play("1 U");
        Assert.Same(GameObject.Find("Hand").transform, ball.parent);
        Assert.Equal(new Vector3(0, 0, 1.2f), ball.localPosition);
        Program.Play("1 I");
        Program.Play("5");
        Assert.Null(ball.parent);
        Assert.Equal(9.8f, ball.position.z, 3);
    }

    [Fact]
    public void TheLegLineRunsThroughItsJoints()
    {
        Program.Play("1 Return");
        Program.Play("5 Horizontal=1");
        // The points are compared one by one with exact Vector3 equality, so each must equal its
        // joint position exactly.
        var joints = new[] { "Hip", "Knee", "Paw" }.Select(j => GameObject.Find(j).transform.position);
        Assert.Equal(joints, Get<LineRenderer>("Leg").points);
    }
}
