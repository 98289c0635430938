using System;
using System.Globalization;
using UnityEngine;

/// <summary>Starts the example's scenes afresh and plays them through the example's own commands.</summary>
static class Host
{
    public static void Load(int level)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Input.keys.Clear();
        Input.touches = new Touch[0];
        Input.mouseReleased = false;
        Input.mousePosition = Vector3.zero;
        Time.timeScale = 1;
        Screen.width = 320;
        Screen.height = 480;
        Screen.dpi = 163;
        Screen.orientation = ScreenOrientation.Unknown;
        Engine.quit = false;
        UnityEngine.Random.generator = new System.Random(1);
        GlobalProperties.currentCar = 0;
        GlobalProperties.currentTrack = 0;
        GlobalProperties.showFlag = false;
        GlobalProperties.restartMode = false;
        Engine.SceneLoader = Scenes.Build;
        Engine.LoadLevel(level);
    }

    public static void Drive(string controller)
    {
        Load(3 + Array.IndexOf(Scenes.Controllers, controller));
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Program.Run(command);
    }

    /// <summary>Waits this much game time in the race, whose time runs 1.4 times as fast.</summary>
    public static void RaceWait(float gameSeconds)
    {
        Run("wait " + gameSeconds / 1.4f);
    }

    /// <summary>The object of that name, shown or hidden.</summary>
    public static GameObject Obj(string name)
    {
        return Engine.gameObjects.Find(go => go.name == name);
    }

    public static T Get<T>(string name) where T : Component
    {
        return Obj(name).GetComponent<T>();
    }

    public static GameObject Child(string parent, string name)
    {
        foreach (Transform t in Obj(parent).transform)
            if (t.name == name)
                return t.gameObject;
        return null;
    }

    public static string Texture(GameObject go)
    {
        return go.renderer.material.mainTexture.name;
    }

    /// <summary>Puts the car on each named object in turn, a frame each.</summary>
    public static void Visit(string car, params string[] places)
    {
        foreach (var place in places)
        {
            Obj(car).transform.position = Obj(place).transform.position;
            Run("wait 0.02");
        }
    }

    /// <summary>Gives the car its third lap through the real checkpoints.</summary>
    public static void Finish(string car)
    {
        Get<CheckpointsController>(car).round = 2;
        Visit(car, "Checkpoint1", "Checkpoint2", "Checkpoint3", "FinishLine");
    }
}
