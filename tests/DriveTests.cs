/*
 * Plays the example's car-controller scenes and checks what each one does: a GUI button that logs
 * a click, resuming from the pause menu, the centre of mass taken from a child object, steering to
 * either side, the AI car following its waypoints, and one scene that rights a tilted car. Each
 * test starts with Host.Drive, which loads level 3 plus the controller's index in
 * Scenes.Controllers after resetting input, time scale, screen size and the shared random
 * generator. Host.Run then feeds text commands such as key presses, clicks and waits. The
 * assertions read positions, rotations and active flags back from objects found by name.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DriveTests
{
    [Fact]
    public void TheDebugButtonLogsAClick()
    {
        Host.Drive("PhCarController");
        var output = new StringWriter();
        var console = Console.Out;
        // The console is swapped for a StringWriter only around the click, so the button's log
        // line lands in output, and it is put back before asserting.
        Console.SetOut(output);
        Host.Run("click InGameGui");
        Console.SetOut(console);
        Assert.Contains("You clicked the button!", output.ToString());
    }

    [Fact]
    public void ResumeRunsTimeAt1Point2AndHidesThePauseMenu()
    {
        Host.Drive("PhCarControllerArcade");
        Host.Run("click Pause", "click Resume");
        Assert.Equal(1.2f, Time.timeScale);
        Assert.False(Host.Obj("Resume").activeSelf || Host.Obj("Leave").activeSelf || Host.Obj("Restart").activeSelf);
        Assert.True(Host.Obj("Pause").activeSelf);
    }

    [Fact]
    public void TheCentreOfMassIsTheReferenceChildsPosition()
    {
        Host.Drive("PhCarController");
        Host.Child("PlayerCar", "CenterOfMass").transform.localPosition = new Vector3(0, -0.5f, 0.3f);
        // A single 0.02-second wait, the same single-frame step Host.Visit uses, is all the
        // controller gets to copy the child's local position into the Rigidbody.
        Host.Run("wait 0.02");
        Assert.Equal(new Vector3(0, -0.5f, 0.3f), Host.Obj("PlayerCar").GetComponent<Rigidbody>().centerOfMass);
    }

    /// <summary>How far right the player's car, started at the origin, heads, drives and points its front wheels.</summary>
    static float Rightward()
    {
        var body = Host.Obj("PlayerCar").transform;
        // All three terms grow as the car turns right: the body's heading, the front-left wheel's
        // heading and a tenth of the distance moved along x. Steering right therefore raises the
        // sum and steering left lowers it.
        return Vector3.Dot(Vector3.right, body.forward + Host.Child("PlayerCar", "WheelFL").transform.forward + body.position / 10);
    }

    /// <summary>Whether the AI car, left alone, comes within 5 units of each waypoint in turn, toward lower indices, back to its start.</summary>
    static bool GoesRound(string name)
    {
        Host.Drive(name);
        var car = Host.Obj("AICar").transform;
        var passed = 0;
        // Gives the car at most 300 waits of 0.1 seconds and stops early once all 8 waypoints are
        // passed.
        for (var step = 0; step < 300 && passed < 8; step++)
        {
            Host.Run("wait 0.1");
            // The target index counts down with wraparound: passed 0 gives 11 % 8 = 3, then 2, 1
            // and 0, then passed 4 gives 7 % 8 = 7, down to passed 7, which gives 4.
            if (Vector3.Distance(car.position, Host.Obj("Waypoint" + (11 - passed) % 8).transform.position) < 5)
                passed++;
        }
        return passed == 8;
    }

    [Fact]
    public void EachControllerSteersRightOfLeftAndItsAICarFollowsTheWaypoints()
    {
        foreach (var name in Scenes.Controllers)
        {
            // This scene is left out here because it has its own test below.
            if (name == "PhCarControllerScene38bak1")
                continue;
            var steered = new float[2];
            var ends = new Vector3[2];
            foreach (var side in new[] { 0, 1 })
            {
                Host.Drive(name);
                Host.Run(side == 0 ? "key left" : "key right", "wait 1");
                steered[side] = Rightward();
                ends[side] = Host.Obj("PlayerCar").transform.position;
            }
            // Right must beat left by more than 0.2 in the combined measure, and the message
            // prints both values so a failing scene shows its numbers.
            Assert.True(steered[1] > steered[0] + 0.2f, name + ": " + steered[0] + " " + steered[1]);
            if (name == "PhCarControllerArcade40")
                Assert.Equal(-ends[0].x, ends[1].x, 2);
        }
        foreach (var name in new[] { "PhCarController02", "PhCarController_Scene20", "PhCarController_Scene26", "PhCarController_Scene37" })
            Assert.True(GoesRound(name), name + " AI");
        Host.Drive("PhCarController_Scene34");
        Host.Run("wait 2");
        // Scene34's AI car only has to get past x = -5 within two seconds, not complete the
        // waypoint loop.
        Assert.True(Host.Obj("AICar").transform.position.x > -5);
    }

    [Fact]
    public void Scene38bak1TiltsTheCarToTheGroundAndPushesItAhead()
    {
        Host.Drive("PhCarControllerScene38bak1");
        var car = Host.Obj("PlayerCar").transform;
        // The car starts rolled 20 degrees about world forward. After a second its up must be
        // within about 8 degrees of world up (dot above 0.99), it must be more than 1 unit ahead
        // in z, and it must stay at x = 0 to one decimal place.
        car.rotation = Quaternion.AngleAxis(20, Vector3.forward);
        Host.Run("key right", "wait 1");
        Assert.True(Vector3.Dot(car.up, Vector3.up) > 0.99f);
        Assert.True(car.position.z > 1);
        Assert.Equal(0, car.position.x, 1);
    }
}
