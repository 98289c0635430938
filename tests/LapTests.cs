using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LapTests
{
    static GameObject Box(string name, string tag, float z)
    {
        var go = new GameObject(name);
        go.tag = tag;
        go.transform.position = new Vector3(0, 0, z);
        go.AddComponent<Collider>().isTrigger = true;
        return go;
    }

    [Fact]
    public void AFullLapCountsAndALapThatSkipsACheckpointDoesNot()
    {
        CheckpointsController lap = null;
        Transform car = null;
        Engine.SceneLoader = n =>
        {
            var checkpoints = new GameObject("Checkpoints");
            Box("C1", "Checkpoint", 10).transform.parent = checkpoints.transform;
            Box("C2", "Checkpoint", 20).transform.parent = checkpoints.transform;
            var finish = Box("Finish", "FinishLine", 30);
            var body = new GameObject("Car");
            body.AddComponent<Rigidbody>();
            body.AddComponent<Collider>();
            lap = body.AddComponent<CheckpointsController>();
            lap.checkpoints = new UnityScript.Lang.Array();
            foreach (Transform t in checkpoints.transform)
                lap.checkpoints.push(t);
            lap.finishLine = finish;
            car = body.transform;
        };
        Time.timeScale = 1;
        Engine.LoadLevel(0);
        foreach (var z in new[] { 10f, 5, 20, 5, 30, 5 })
        {
            car.position = new Vector3(0, 0, z);
            Engine.Frame(0.02f);
        }
        Assert.Equal(1, lap.round);
        foreach (var z in new[] { 10f, 5, 30, 5 })
        {
            car.position = new Vector3(0, 0, z);
            Engine.Frame(0.02f);
        }
        Assert.Equal(1, lap.round);
    }
}
