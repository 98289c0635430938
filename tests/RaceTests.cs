/*
 * Exercises the race scene. It covers how the chosen car fills the four car slots, start timing,
 * player steering by key and touch, AI driving, and resets when off the track or stuck. It also
 * covers finishing and ranking, the HUD, start lamps and pause menu, the follow camera and its
 * screen-dependent pull-back, wheel placement, and trigger flags. Most tests call Start and then
 * advance race time with Host.RaceWait. Choices and results travel between scenes in static
 * GlobalProperties fields, so each test sets what it needs after loading.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
    /// <summary>
    /// Returns the controller on the object named Car0 to Car3.
    /// </summary>
    static PhCarControllerArcade44 Car(int i)
    {
        return Host.Get<PhCarControllerArcade44>("Car" + i);
    }

    /// <summary>
    /// Loads the race and lets one 0.02 s wait pass before the test acts.
    /// </summary>
    static void Start()
    {
        Host.Load(1);
        Host.Run("wait 0.02");
    }

    /// <summary>
    /// Compares by distance, so the tolerance covers the whole vector, and puts both vectors in the
    /// failure message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance)
    {
        Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + ", got " + actual);
    }

    [Fact]
    public void TheChosenCarGoesToTheFirstCarAndTheRestFollowInOrder()
    {
        // Row n is the expected carTypes when car n is chosen. The chosen type takes slot 0 and
        // the rest follow in increasing order, so choosing 2 gives 2,0,1,3.
        var orders = new[] { new[] { 0, 1, 2, 3 }, new[] { 1, 0, 2, 3 }, new[] { 2, 0, 1, 3 }, new[] { 3, 0, 1, 2 } };
        for (var chosen = 0; chosen < 4; chosen++)
        {
            Host.Load(1);
            GlobalProperties.currentCar = chosen;
            Host.Run("wait 0.02");
            Assert.Equal(orders[chosen], GlobalProperties.carTypes);
            // Each slot's Car01 child must show the texture of that slot's car type.
            for (var i = 0; i < 4; i++)
                Assert.Equal("car" + orders[chosen][i], Host.Texture(Host.Child("Car" + i, "Car01")));
        }
        // Slot 0 is the player and the other slots are AI. Each car has 12 waypoints and three
        // checkpoints plus the finish line.
        Assert.False(Car(0).aiPlayer);
        Assert.True(Car(3).aiPlayer);
        Assert.Equal(12, Car(2).waypoints.length);
        var laps = Host.Get<CheckpointsController>("Car2");
        Assert.Equal(3, laps.checkpoints.length);
        Assert.Equal("FinishLine", laps.finishLine.name);
        // The race runs at time scale 1.4.
        Assert.Equal(1.4f, Time.timeScale);
        // Cars start between 6.8 s and 7.1 s of race time.
        Host.RaceWait(6.8f);
        Assert.False(Car(1).started);
        Host.RaceWait(0.3f);
        Assert.True(Car(1).started);
        Assert.True(Host.Get<MenuScale>("HUD").started);
    }

    [Fact]
    public void ThePlayerCarDrivesAheadOnceStartedAndTurnsWithTheArrowKeys()
    {
        Start();
        var car = Host.Obj("Car0").transform;
        var start = car.position;
        var ahead = car.forward;
        // Before the start the player car has not moved.
        Host.RaceWait(6.9f);
        Near(start, car.position, 0.01f);
        Host.RaceWait(1);
        // One second later it has covered more than 2 units along its starting heading.
        Assert.True(Vector3.Dot(car.position - start, ahead) > 2);
        Host.Run("key right", "wait 0.3");
        // A positive y in the cross product of the old and new headings means a turn to the right,
        // seen from above.
        Assert.True(Vector3.Cross(ahead, car.forward).y > 0.1f);
    }

    [Fact]
    public void AFingerHeldOnTheLeftHalfTurnsThePlayerCarLeft()
    {
        Start();
        var car = Host.Obj("Car0").transform;
        var ahead = car.forward;
        Host.RaceWait(7.2f);
        // A finger held on the left half turns the car left, which makes y negative.
        Host.Run("hold left", "wait 0.3");
        Assert.True(Vector3.Cross(ahead, car.forward).y < -0.1f);
    }

    [Fact]
    public void AnAICarGoesRoundThroughTheCheckpoints()
    {
        Start();
        var laps = Host.Get<CheckpointsController>("Car1");
        // After 12 s, car 1 has passed at least one checkpoint and its last_min_i lies between 7
        // and 10.
        Host.RaceWait(12);
        Assert.Contains(true, laps.checkedx);
        Assert.InRange(Car(1).last_min_i, 7, 10);
    }

    [Fact]
    public void OffTheTrackThePlayerCarIsPutBackAboveTheNearestPointFacingAhead()
    {
        Start();
        var car = Host.Obj("Car0").transform;
        // A point off the track, used both before and after the start.
        var outside = new Vector3(37.65f, 1, -10.09f);
        car.position = outside;
        Host.RaceWait(2);
        // Before the start the car is left where it was put.
        Near(outside, car.position, 0.01f);
        // At 7.2 s the race has started, so the next frame puts the car back at x 27.99, 3 units
        // up, facing along the track and almost at rest.
        Host.RaceWait(5.2f);
        car.position = outside;
        Host.Run("wait 0.02");
        Near(new Vector3(27.99f, 3, -7.5f), car.position, 0.3f);
        Near(new Vector3(-0.259f, -0.13f, -0.966f), car.forward, 0.05f);
        Assert.True(car.rigidbody.velocity.magnitude < 0.5f);
    }

    [Fact]
    public void APlayerCarTooSlowForThreeSecondsIsPutBack()
    {
        Start();
        var car = Host.Obj("Car0");
        // A huge mass keeps the car from picking up speed.
        car.GetComponent<Rigidbody>().mass = 1e6f;
        // At 9.8 s, under three seconds after a start near 6.8 s to 7.1 s, the car is still at
        // height 1. At 10.2 s it has been lifted above 2.5.
        Host.RaceWait(9.8f);
        Assert.Equal(1, car.transform.position.y, 2);
        Host.RaceWait(0.4f);
        Assert.True(car.transform.position.y > 2.5f);
    }

    [Fact]
    public void ReleasingOverThePlayerCarPutsItBackOnlyAfterTheStart()
    {
        Start();
        var car = Host.Obj("Car0").transform;
        // Clicking the car before the start leaves it on the ground.
        Host.Run("click Car0");
        Assert.Equal(1, car.position.y, 2);
        Host.RaceWait(7.5f);
        // After the start the same release lifts it above 2.5.
        Host.Run("click Car0");
        Assert.True(car.position.y > 2.5f);
    }

    [Fact]
    public void CarsTakePlacesAsTheyFinishAndThePlayersRaisesTheFlag()
    {
        Start();
        // While restartMode is set, the flag stays down even after the player finishes.
        GlobalProperties.restartMode = true;
        Host.Finish("Car2");
        Host.Finish("Car0");
        // Car2 finished first (place 0) and Car0 second (place 1), and the unfinished cars keep
        // -1.
        Assert.Equal(new[] { 1, -1, 0, -1 }, GlobalProperties.finishOrder);
        Assert.False(GlobalProperties.showFlag);
        // Clearing restartMode lets the next frame raise the flag.
        GlobalProperties.restartMode = false;
        Host.Run("wait 0.02");
        Assert.True(GlobalProperties.showFlag);
    }

    [Fact]
    public void TheHudSitsAtTheScreenCornersAndTheResetHintFadesThenHides()
    {
        Start();
        var camera = Camera.main;
        var left = camera.WorldToScreenPoint(Host.Obj("ArrowLeft").transform.position);
        var right = camera.WorldToScreenPoint(Host.Obj("ArrowRight").transform.position);
        var lamps = camera.WorldToScreenPoint(Host.Obj("Lamps").transform.position);
        // Checks screen pixel positions: both arrows sit near the bottom corners and the lamps at
        // the top left.
        Assert.True(left.x < 80 && left.y < 80 && right.x > 240 && right.y < 80 && lamps.x < 160 && lamps.y > 400);
        Host.RaceWait(3);
        // At 3 s the reset hint is partly faded, and by 5.2 s the hint and its arrow are hidden.
        Assert.InRange(Host.Obj("TextReset").renderer.material.color.a, 0.2f, 0.9f);
        Host.RaceWait(2.2f);
        Assert.False(Host.Obj("TextReset").activeSelf);
        Assert.False(Host.Obj("ArrowReset").activeSelf);
    }

    [Fact]
    public void TheStartLampsRunTheirSequenceThenTheFlagReplacesTheHud()
    {
        Start();
        // Each step waits from the HUD timer's current value up to t, so every sample lands at
        // that absolute time. Select is lazy, so the waits run only when ToArray is called.
        var shown = new[] { 1f, 3.5f, 4.5f, 5.5f, 6.5f, 8, 9.5f }.Select(t =>
        {
            Host.RaceWait(t - Host.Get<MenuScale>("HUD").timer);
            return Host.Texture(Host.Obj("Lamps"));
        });
        Assert.Equal(new[] { "lamp0", "lamp1", "lamp0", "lamp1", "lamp0", "lamp2", "lamp0" }, shown.ToArray());
        // At 10.5 s the lamps are gone, and the flag stays hidden until showFlag is set.
        Host.RaceWait(1);
        Assert.False(Host.Obj("Lamps").activeSelf);
        Assert.False(Host.Obj("Flag").activeSelf);
        GlobalProperties.showFlag = true;
        Host.Run("wait 0.02");
        Assert.True(Host.Obj("Flag").activeSelf && Host.Obj("FinishRace").activeSelf);
        Assert.False(Host.Obj("ArrowLeft").activeSelf || Host.Obj("ArrowRight").activeSelf);
    }

    [Fact]
    public void PauseStopsTimeAndShowsThePauseMenu()
    {
        Start();
        Host.Run("click Pause");
        // Pausing sets the time scale to zero and swaps the Pause button for the three menu
        // buttons.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Host.Obj("GoOn").activeSelf && Host.Obj("Leave").activeSelf && Host.Obj("Restart").activeSelf);
        Assert.False(Host.Obj("Pause").activeSelf);
    }

    [Fact]
    public void GoOnResumesAndShowsFinishRaceOnlyOnceTheFlagIsUp()
    {
        Start();
        Host.Run("click Pause", "click GoOn");
        // Going on restores the 1.4 scale and hides the menu. FinishRace appears only after a
        // resume once showFlag is true.
        Assert.Equal(1.4f, Time.timeScale);
        Assert.False(Host.Obj("GoOn").activeSelf || Host.Obj("Leave").activeSelf || Host.Obj("Restart").activeSelf);
        Assert.True(Host.Obj("Pause").activeSelf);
        Assert.False(Host.Obj("FinishRace").activeSelf);
        GlobalProperties.showFlag = true;
        Host.Run("click Pause", "click GoOn");
        Assert.True(Host.Obj("FinishRace").activeSelf);
    }

    [Fact]
    public void LeaveGoesBackToTheMenuAtRaceSpeed()
    {
        Start();
        Host.Run("click Pause", "click Leave");
        // Leaving restores the 1.4 scale before the menu loads.
        Assert.Equal(1.4f, Time.timeScale);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void RestartClearsTheRaceAndLoadsItAgain()
    {
        Start();
        GlobalProperties.showFlag = true;
        GlobalProperties.finishOrder = new[] { 0, 1, 2, 3 };
        var oldCar = Host.Obj("Car0");
        // Restart lowers the flag, sets restartMode, resets every place to -1, restores 1.4 and
        // reloads, so Car0 becomes a new object.
        Host.Run("click Pause", "click Restart");
        Assert.False(GlobalProperties.showFlag);
        Assert.True(GlobalProperties.restartMode);
        Assert.Equal(new[] { -1, -1, -1, -1 }, GlobalProperties.finishOrder);
        Assert.Equal(1.4f, Time.timeScale);
        Assert.NotSame(oldCar, Host.Obj("Car0"));
    }

    [Fact]
    public void FinishRacePlacesTheRestAndShowsThePodium()
    {
        Start();
        GlobalProperties.showFlag = true;
        Host.Run("wait 0.02", "click FinishRace");
        // FinishRace gives places to the cars that had none, so the sorted places are 0 to 3, and
        // then loads the podium scene.
        Assert.Equal(new[] { 0, 1, 2, 3 }, GlobalProperties.finishOrder.OrderBy(p => p));
        Assert.Equal(1.4f, Time.timeScale);
        Assert.Equal(2, Application.loadedLevel);
    }

    /// <summary>
    /// Raises the flag and optionally gives slot placed place 0. It then sets each car's lap count,
    /// moves each car onto the named waypoint and gives Car1 the checkpoint flags. Finally it
    /// clicks FinishRace and returns the resulting places.
    /// </summary>
    static int[] FinishRaceWith(int placed, int[] rounds, bool[] checkedx, params string[] waypoints)
    {
        Start();
        GlobalProperties.showFlag = true;
        Host.Run("wait 0.02");
        if (placed >= 0)
            GlobalProperties.finishOrder[placed] = 0;
        for (var i = 0; i < 4; i++)
        {
            Host.Get<CheckpointsController>("Car" + i).round = rounds[i];
            Host.Obj("Car" + i).transform.position = Host.Obj(waypoints[i]).transform.position;
        }
        Host.Get<CheckpointsController>("Car1").checkedx = checkedx;
        Host.Run("click FinishRace");
        return GlobalProperties.finishOrder;
    }

    [Fact]
    public void FinishRaceRanksByLapsThenCheckpointsThenTrackPosition()
    {
        // Car3 already holds place 0. Car2 has one lap and gets 1, Car1 has one checkpoint and
        // gets 2, and Car0 is last with 3.
        Assert.Equal(new[] { 3, 2, 1, 0 }, FinishRaceWith(3, new[] { 0, 0, 1, 0 }, new[] { true, false, false }, "Waypoint3", "Waypoint8", "Waypoint8", "Waypoint8"));
        // With equal laps and no checkpoints, places follow the waypoints: Waypoint3 gets place 0,
        // then 4, 8 and 11.
        Assert.Equal(new[] { 2, 1, 3, 0 }, FinishRaceWith(-1, new[] { 0, 0, 0, 0 }, new[] { false, false, false }, "Waypoint8", "Waypoint4", "Waypoint11", "Waypoint3"));
        Start();
        GlobalProperties.showFlag = true;
        // Car3 has passed two checkpoints and Car2 one, so they take places 0 and 1 ahead of the
        // other two.
        Host.Visit("Car3", "Checkpoint1", "Checkpoint2");
        Host.Visit("Car2", "Checkpoint1");
        Host.Run("click FinishRace");
        Assert.Equal(new[] { 2, 3, 1, 0 }, GlobalProperties.finishOrder);
    }

    [Fact]
    public void TheCameraKeepsItsOffsetToThePlayerCar()
    {
        Start();
        var car = Host.Obj("Car0").transform;
        var delta = Host.Get<IsoCamera>("Camera").delta;
        // The camera sits 30 units up and 20 back from the player car.
        Near(new Vector3(0, 30, -20), delta, 0.05f);
        Host.RaceWait(8);
        Near(delta, Camera.main.transform.position - car.position, 0.01f);
    }

    [Fact]
    public void TallerScreensPullTheCameraBackByUpToHalf()
    {
        // Each entry is a width, a height and a third value for the host's screen command. The
        // 30-unit height is scaled by pulls: a 480-high screen, or a shorter one, keeps 30. A
        // 720-high screen gives 37.5, and a 2000-high screen is capped at 45.
        var screens = new[] { "320 480 0", "320 240 163", "320 720 163", "320 2000 163" };
        var pulls = new[] { 1, 1, 1.25f, 1.5f };
        for (var i = 0; i < 4; i++)
        {
            Host.Load(1);
            Host.Run("screen " + screens[i], "wait 0.02");
            Assert.Equal(30 * pulls[i], Host.Get<IsoCamera>("Camera").delta.y, 1);
        }
    }

    [Fact]
    public void TheVisualCarFollowsThePhysicsAndItsWheelsSitOnTheGroundOrHang()
    {
        Start();
        // Holding right makes the front wheels steer.
        Host.Run("key right");
        var car = Host.Obj("Car1").transform;
        var body = Host.Child("Car1", "Car01").transform;
        var visual = Host.Child("Car1", "Visual").transform;
        car.position = new Vector3(5, 1, 5);
        // Both children are moved one unit up, and one frame later both follow the car's position
        // again.
        body.localPosition = visual.localPosition = Vector3.up;
        Host.Run("wait 0.02");
        Near(car.position, body.position, 0.01f);
        Near(car.position, visual.position, 0.01f);
        var wheels = visual.Cast<Transform>().Concat(car.Cast<Transform>()).ToArray();
        // With the car at height 1, its wheels sit at 0.3. The front-right wheel is steered so its
        // forward has a 0.5 component along the car's right, while the rear wheel has none.
        Assert.Equal(0.3f, wheels.First(w => w.name == "VisualWheelFL").position.y, 2);
        Assert.Equal(0.3f, wheels.First(w => w.name == "TyreRR").position.y, 2);
        Assert.Equal(0.5f, Vector3.Dot(wheels.First(w => w.name == "VisualWheelFR").forward, car.right), 2);
        Assert.Equal(0, Vector3.Dot(wheels.First(w => w.name == "VisualWheelRR").forward, car.right), 2);
        // Lifted to height 10, the wheels hang at 7.1.
        car.position = new Vector3(5, 10, 5);
        Host.Run("wait 0.02");
        Assert.Equal(7.1f, wheels.First(w => w.name == "VisualWheelRL").position.y, 2);
        Assert.Equal(7.1f, wheels.First(w => w.name == "TyreFL").position.y, 2);
    }

    [Fact]
    public void TriggerFlagsAreTrueWhileTouchingAndFalseOnceApart()
    {
        Start();
        var boundary = Host.Child("Car1", "Boundary").GetComponent<BoundaryColliderScript>();
        var wheel = Host.Child("Car1", "WheelTrigger").GetComponent<WheelTrigger>();
        var car = Host.Obj("Car1").transform;
        var start = car.position;
        // Far above the track neither trigger touches anything; back at the start, both do.
        car.position = new Vector3(0, 20, 0);
        Host.Run("wait 0.02");
        Assert.False(boundary.collision || wheel.collision);
        car.position = start;
        Host.Run("wait 0.02");
        Assert.True(boundary.collision && wheel.collision);
    }
}
