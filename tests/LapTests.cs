/*
 * Checks lap counting on a car in the race scene by sending it through checkpoints and the finish
 * line. A lap is credited only once all three checkpoints have been passed. Parallel test runs are
 * turned off for the assembly because the tests share static state such as GlobalProperties and
 * Time.timeScale.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LapTests
{
    [Fact]
    public void ALapCountsAtTheFinishLineOnlyWhenEveryCheckpointWasPassed()
    {
        Host.Load(1);
        Host.Run("wait 0.02");
        var laps = Host.Get<CheckpointsController>("Car1");
        // Checkpoint2 is skipped, so this finish crossing leaves the count at zero.
        Host.Visit("Car1", "Checkpoint1", "Checkpoint3", "FinishLine");
        Assert.Equal(0, laps.round);
        // The checkpoints passed before the failed crossing still count, so adding Checkpoint2
        // completes the lap.
        Host.Visit("Car1", "Checkpoint2", "FinishLine");
        Assert.Equal(1, laps.round);
        // After a credited lap the checkpoint record starts over, so one checkpoint is not enough.
        Host.Visit("Car1", "Checkpoint1", "FinishLine");
        Assert.Equal(1, laps.round);
    }

    [Fact]
    public void TheThirdLapFinishesAndSteeringEndsHalfASecondLater()
    {
        Host.Load(1);
        Host.Run("wait 0.02");
        var laps = Host.Get<CheckpointsController>("Car1");
        // Starting at one makes the second full circuit below the third lap.
        laps.round = 1;
        Host.Visit("Car1", "Checkpoint1", "Checkpoint2", "Checkpoint3", "FinishLine");
        Assert.False(laps.finished);
        Host.Visit("Car1", "Checkpoint1", "Checkpoint2", "Checkpoint3", "FinishLine");
        Assert.True(laps.finished);
        // 0.4 s after the finish is still inside the half-second window. Laps keep counting
        // afterwards, and at 0.6 s steering is off.
        Host.RaceWait(0.4f);
        Assert.True(laps.steerable);
        Host.Visit("Car1", "Checkpoint1", "Checkpoint2", "Checkpoint3", "FinishLine");
        Assert.Equal(4, laps.round);
        Host.RaceWait(0.2f);
        Assert.False(laps.steerable);
    }
}
