/*
 * Builds each scene in code when Engine loads a level. Build dispatches on the level number to
 * Menu, Race, Podium or Drive, which assemble GameObjects with Make, add boxes, cameras, buttons
 * and cars, and fill script fields by name through Set. Set skips names a script lacks, so Car and
 * PauseMenu can offer one full list of parts to any controller or button type, and each takes only
 * the fields it declares. Levels 3 and up index Controllers, so a controller's drive level is 3
 * plus its position there.
 */
using System;
using UnityEngine;

/// <summary>
/// What the engine's scene files would hold, built in code: 0 menu, 1 race, 2 podium, and from 3 on a
/// test drive for each other car controller. Textures are blank placeholders named for what they show.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Position in this list fixes the level number: index 0 is level 3, and the last, index 12, is
    /// level 15. Drive looks each name up as a type in PhCarController's assembly, so names must
    /// match class names exactly.
    /// </summary>
    public static readonly string[] Controllers =
    {
        "PhCarController", "PhCarController02", "PhCarControllerArcade", "PhCarControllerArcade40",
        "PhCarControllerArcade43", "PhCarControllerArcade44cpy", "PhCarControllerArcade45",
        "PhCarControllerScene38", "PhCarControllerScene38bak1", "PhCarController_Scene20",
        "PhCarController_Scene26", "PhCarController_Scene34", "PhCarController_Scene37"
    };

    static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1);

    public static void Build(int level)
    {
        // Every level above 2 goes to Drive, and Program rejects numbers outside 0 to 15 before
        // this runs.
        if (level == 0)
            Menu();
        else if (level == 1)
            Race();
        else if (level == 2)
            Podium();
        else
            Drive(Controllers[level - 3]);
    }

    static Texture[] Textures(string name, int count)
    {
        var textures = new Texture[count];
        for (var i = 0; i < count; i++)
            textures[i] = new Texture2D { name = name + i };
        return textures;
    }

    static GameObject Make(string name, Transform parent, Vector3 position)
    {
        var go = new GameObject(name);
        // The parent is set before the local position, so the position is relative to the parent.
        // With a null parent it is a world position.
        go.transform.parent = parent;
        go.transform.localPosition = position;
        go.transform.localRotation = Quaternion.identity;
        return go;
    }

    static Collider Box(GameObject go, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<Collider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>Sets a script's field the way the scene file would, where the script has one by that name.</summary>
    static void Set(object script, string name, object value)
    {
        // Only a public field is found. A name the script lacks is skipped without error, which
        // lets callers offer the same names to scripts of different types.
        var field = script.GetType().GetField(name);
        if (field != null)
            field.SetValue(script, field.FieldType.IsPrimitive ? Convert.ChangeType(value, field.FieldType) : value);
    }

    /// <summary>A 3D text button: text, a box to hit and its script.</summary>
    static T Button<T>(string name, Transform parent, Vector3 position) where T : Component, new()
    {
        var go = Make(name, parent, position);
        var text = go.AddComponent<TextMesh>();
        text.text = name;
        text.color = Grey;
        var button = go.AddComponent<T>();
        Set(button, "textMesh", text);
        Set(button, "coll", Box(go, new Vector3(2, 0.8f, 0.2f), false));
        return button;
    }

    static Camera MakeCamera(Vector3 position, Vector3 target)
    {
        var go = Make("Camera", null, position);
        // Unity's Camera.main finds the camera by this tag, and the tap and click commands project
        // through Camera.main.
        go.tag = "MainCamera";
        go.transform.LookAt(target);
        return go.AddComponent<Camera>();
    }

    static void Globals()
    {
        // Menu and Race each make a fresh GlobalProperties because a level load drops every
        // object. Podium and Drive make none.
        Make("GlobalProperties", null, Vector3.zero).AddComponent<GlobalProperties>().timeScaleArg = 1.4f;
    }

    static void Menu()
    {
        MakeCamera(Vector3.zero, Vector3.forward);
        Globals();
        // Two chooser rows face the camera: cars at height 3 with four textures named car0 to
        // car3, and tracks at 0.5 with two.
        Chooser(Make("CarChooser", null, Vector3.zero).AddComponent<CarChooser>(), "Car", 3, Textures("car", 4));
        Chooser(Make("TrackChooser", null, Vector3.zero).AddComponent<TrackChooser>(), "Track", 0.5f, Textures("track", 2));
        Button<MenuPlayButton>("Play", null, new Vector3(0, -2.5f, 10));
        Button<MenuExitButton>("Exit", null, new Vector3(0, -4, 10));
    }

    static void Chooser(MonoBehaviour chooser, string name, float y, Texture[] textures)
    {
        var left = Make(name + "Left", null, new Vector3(-2.5f, y, 10));
        var right = Make(name + "Right", null, new Vector3(2.5f, y, 10));
        foreach (var arrow in new[] { left, right })
        {
            var side = arrow == left ? "left" : "right";
            var text = arrow.AddComponent<TextMesh>();
            text.color = Grey;
            // Field names are built from the side: leftTextMesh, leftArrow and leftCollider, then
            // the same for right.
            Set(chooser, side + "TextMesh", text);
            Set(chooser, side + "Arrow", arrow);
            Set(chooser, side + "Collider", Box(arrow, new Vector3(1, 1, 0.2f), false));
        }
        // The chooser's material field receives the material of the preview object's MeshRenderer.
        Set(chooser, "material", Make(name + "Preview", null, new Vector3(0, y, 10)).AddComponent<MeshRenderer>().material);
        Set(chooser, "textures", textures);
    }

    static void Ground()
    {
        // A 400 by 400 box centred 0.5 below zero, so its top face lies at height 0.
        Box(Make("Ground", null, new Vector3(0, -0.5f, 0)), new Vector3(400, 1, 400), false);
    }

    static Vector3 Waypoint(Vector3 center, float radius, int i, int count)
    {
        // Waypoint i sits at angle 2πi/count. With radius 30 and 12 points around (0, 1, 0),
        // waypoint 0 is at (30, 1, 0) and waypoint 3 is at (0, 1, 30).
        var angle = 2 * Math.PI * i / count;
        return center + new Vector3(radius * (float)Math.Cos(angle), 0, radius * (float)Math.Sin(angle));
    }

    /// <summary>A closed loop of waypoints; the track runs toward lower indices.</summary>
    static GameObject Waypoints(Vector3 center, float radius, int count)
    {
        var waypoints = Make("Waypoints", null, Vector3.zero);
        for (var i = 0; i < count; i++)
            Make("Waypoint" + i, waypoints.transform, Waypoint(center, radius, i, count));
        return waypoints;
    }

    /// <summary>A car body with its wheels, bumpers, triggers and visual model.</summary>
    static MonoBehaviour Car(string name, Transform parent, Vector3 position, Vector3 heading, Type controllerType)
    {
        var car = Make(name, parent, position);
        car.transform.rotation = Quaternion.LookRotation(heading, Vector3.up);
        car.AddComponent<Rigidbody>().mass = 10;
        var body = Box(car, new Vector3(1.6f, 0.6f, 3), true);
        var com = Make("CenterOfMass", car.transform, new Vector3(0, 0, 0.2f)).transform;
        car.AddComponent<CenterOfMass>().referenceCenterOfMass = com;
        var wheelNames = new[] { "FL", "FR", "RL", "RR" };
        var wheels = new WheelCollider[4];
        var markers = new Transform[4];
        var visual = Make("Visual", car.transform, Vector3.zero).AddComponent<CarAttach>();
        visual.phChassis = car.transform;
        visual.viChassis = visual.transform;
        for (var i = 0; i < 4; i++)
        {
            // Even i sits on the left at x -0.8 and odd i on the right at 0.8. Indices 0 and 1 are
            // at the front, z 1.2, and 2 and 3 at the rear, z -1.2, matching the order of
            // wheelNames and of FrontLeft to RearRight.
            var at = new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0, i < 2 ? 1.2f : -1.2f);
            wheels[i] = Wheel("Wheel" + wheelNames[i], car.transform, at, false);
            markers[i] = Make("Bumper" + wheelNames[i], car.transform, at).transform;
            Set(visual, "phCollider" + new[] { "FrontLeft", "FrontRight", "RearLeft", "RearRight" }[i], wheels[i]);
            var shown = Make("VisualWheel" + wheelNames[i], visual.transform, at);
            shown.AddComponent<MeshRenderer>();
            Set(visual, "viWheel" + new[] { "FrontLeft", "FrontRight", "RearLeft", "RearRight" }[i], shown.transform);
            Make("Tyre" + wheelNames[i], car.transform, at).AddComponent<AttachWheelCollider>().wc2 = wheels[i];
        }
        var bumpers = new[] { Wheel("BumperWheelFront", car.transform, new Vector3(0, 0.3f, 1.5f), true), Wheel("BumperWheelBack", car.transform, new Vector3(0, 0.3f, -1.5f), true) };
        var boundary = Make("Boundary", car.transform, Vector3.zero);
        Box(boundary, new Vector3(1.8f, 1, 3.2f), true);
        boundary.AddComponent<BoundaryColliderScript>();
        var wheelTrigger = Make("WheelTrigger", car.transform, new Vector3(-0.8f, -0.9f, 1.2f));
        Box(wheelTrigger, new Vector3(0.4f, 0.4f, 0.6f), true);
        wheelTrigger.AddComponent<WheelTrigger>();
        var shell = Make("Car01", car.transform, Vector3.zero);
        shell.AddComponent<MeshRenderer>();
        shell.AddComponent<VisualAttach>().reference = car.transform;
        // Names and values alternate, and every controller type gets the whole list; numbers are
        // converted to its field types. centerOfMass and com both take the same transform, so
        // whichever name a controller uses is filled.
        var parts = new object[]
        {
            "rb", car.GetComponent<Rigidbody>(), "carCollider", body, "centerOfMass", com, "com", com,
            "frontLeftMotor", wheels[0], "frontRightMotor", wheels[1], "rearLeftMotor", wheels[2], "rearRightMotor", wheels[3],
            "centerMotor", Wheel("WheelCenter", car.transform, Vector3.zero, false),
            "frontMotor", Wheel("WheelFront", car.transform, new Vector3(0, 0, 1.2f), false),
            "bumpersFL", markers[0], "bumpersFR", markers[1], "bumpersRL", markers[2], "bumpersRR", markers[3],
            "allBumpers", bumpers, "collBumpers", new GameObject[0],
            "wheels", Make("Wheels", car.transform, Vector3.zero), "arcade", Make("Arcade", car.transform, Vector3.zero),
            "lookAtTransform", Make(name + "LookAt", null, position).transform,
            "maxAngle", 80, "forwardForce", 5000, "maxSpeed", 10, "torque", 30, "steerAngle", 40, "lookAtLerp", 5,
            "left", 2000, "forward", 5000, "rotation", 1
        };
        // The controller type is known only at run time, so AddComponent<T> is built and invoked
        // by reflection. The type must meet AddComponent's constraints and be a MonoBehaviour for
        // the cast.
        var controller = (MonoBehaviour)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(controllerType).Invoke(car, null);
        for (var i = 0; i < parts.Length; i += 2)
            Set(controller, (string)parts[i], parts[i + 1]);
        return controller;
    }

    /// <summary>A wheel; a bumper wheel faces up, so it finds ground only when the car is turned over.</summary>
    static WheelCollider Wheel(string name, Transform car, Vector3 at, bool bumper)
    {
        var go = Make(name, car, at);
        if (bumper)
            go.transform.RotateAroundLocal(Vector3.forward, 180);
        var wheel = go.AddComponent<WheelCollider>();
        wheel.radius = 0.3f;
        wheel.suspensionDistance = 2.9f;
        return wheel;
    }

    static void Race()
    {
        Globals();
        Ground();
        var center = new Vector3(0, 1, 0);
        var waypoints = Waypoints(center, 30, 12);
        var checkpoints = Make("Checkpoints", null, Vector3.zero);
        // Track piece i spans waypoint i to i + 1, wrapping 11 to 0. Its box is the chord plus 4
        // long, so neighbours overlap at the corners: with radius 30 and 12 points, the chord is
        // about 15.5 and the box about 19.5.
        for (var i = 11; i >= 0; i--)
        {
            Vector3 from = Waypoint(center, 30, i, 12), to = Waypoint(center, 30, (i + 1) % 12, 12);
            var piece = Make("Track" + i, null, (from + to) / 2);
            piece.transform.rotation = Quaternion.LookRotation(to - from, Vector3.up);
            piece.layer = 15;
            Box(piece, new Vector3(8, 6, (to - from).magnitude + 4), true);
            // Lines sit on pieces 11, 8, 5 and 2. Piece 11 is the finish line, and 3 - i / 3 names
            // the rest: piece 8 is Checkpoint1, 5 is Checkpoint2 and 2 is Checkpoint3, the order a
            // car meets them after the finish.
            if (i % 3 != 2)
                continue;
            var line = Make(i == 11 ? "FinishLine" : "Checkpoint" + (3 - i / 3), checkpoints.transform, (from + to) / 2);
            line.tag = i == 11 ? "FinishLine" : "Checkpoint";
            line.transform.rotation = piece.transform.rotation;
            Box(line, new Vector3(14, 6, 1), true);
        }
        var cars = Make("Cars", null, Vector3.zero);
        // The start is the middle of piece 11, on the finish line. ahead points from waypoint 0
        // toward 11, the direction of travel, and side lies level and perpendicular to it.
        var start = (Waypoint(center, 30, 11, 12) + Waypoint(center, 30, 0, 12)) / 2;
        var ahead = (Waypoint(center, 30, 11, 12) - Waypoint(center, 30, 0, 12)).normalized;
        var side = Vector3.Cross(Vector3.up, ahead);
        var carTransforms = new Transform[4];
        for (var i = 0; i < 4; i++)
        {
            // Two rows of two: cars 0 and 1 are 6 ahead of the line and cars 2 and 3 are 2 ahead.
            // Even cars sit 1.5 along -side and odd cars 1.5 along +side.
            var car = Car("Car" + i, cars.transform, start + ahead * (6 - 4 * (i / 2)) + side * (i % 2 == 0 ? -1.5f : 1.5f), ahead, typeof(PhCarControllerArcade44));
            car.tag = "Car";
            // Replaces the 80 that Car gave every controller.
            Set(car, "maxAngle", 120);
            car.gameObject.AddComponent<CheckpointsController>();
            carTransforms[i] = car.transform;
        }
        var camera = MakeCamera(carTransforms[0].position + new Vector3(0, 30, -20), carTransforms[0].position);
        var iso = camera.gameObject.AddComponent<IsoCamera>();
        iso.target = carTransforms[0];
        iso.adjust = true;
        var race = Make("Race", null, Vector3.zero).AddComponent<Initialization>();
        race.textures = Textures("car", 4);
        race.carsAsParent = cars;
        race.waypointsGameObject = waypoints;
        race.checkpointsGameObject = checkpoints;
        race.hasPlayer = true;
        Make("CarsInitialization", race.transform, Vector3.zero).AddComponent<CarsInitialization>().carsGameObject = cars;
        var hud = Make("HUD", race.transform, Vector3.zero).AddComponent<MenuScale>();
        hud.target = carTransforms[0];
        hud.cam = camera;
        hud.lampTextures = Textures("lamp", 3);
        var view = camera.transform;
        hud.arrowLeft = Make("ArrowLeft", view, Vector3.zero).transform;
        hud.arrowRight = Make("ArrowRight", view, Vector3.zero).transform;
        hud.arrowReset = Make("ArrowReset", view, new Vector3(0, 3, 10)).transform;
        var textReset = Make("TextReset", view, new Vector3(0, 2.4f, 10));
        textReset.AddComponent<TextMesh>().text = "Tap the car to put it back";
        textReset.AddComponent<MeshRenderer>();
        hud.textReset = textReset.transform;
        hud.lamps = Make("Lamps", view, Vector3.zero).transform;
        hud.lamps.gameObject.AddComponent<MeshRenderer>();
        hud.flag = Make("Flag", view, Vector3.zero).transform;
        hud.flag.gameObject.AddComponent<MeshRenderer>();
        var finish = Button<FinishRaceButton>("FinishRace", view, new Vector3(0, -3, 10));
        finish.carsGameObject = cars;
        finish.navsGameObject = waypoints;
        hud.finishRaceButton = finish.transform;
        PauseMenu(view, Button<MenuGoOnButton>("GoOn", view, new Vector3(0, 1.5f, 10)).gameObject, finish.gameObject);
    }

    /// <summary>Pause, the resume button, Leave and Restart on the camera, each told of the others.</summary>
    static void PauseMenu(Transform view, GameObject resume, GameObject finish)
    {
        // The slots are fixed: 0 pause, 1 resume, 2 leave, 3 restart and 4 finish. Every component
        // on each of them is offered all five, and Set skips fields it does not declare.
        var buttons = new[]
        {
            Button<MenuPauseButton>("Pause", view, new Vector3(2.5f, 5, 10)).gameObject, resume,
            Button<MenuLeaveButton>("Leave", view, new Vector3(0, 0, 10)).gameObject,
            Button<MenuRestartButton>("Restart", view, new Vector3(0, -1.5f, 10)).gameObject, finish
        };
        foreach (var button in buttons)
            foreach (var script in button.components)
            {
                Set(script, "pauseGameObject", buttons[0]);
                Set(script, "goOnGameObject", buttons[1]);
                Set(script, "leaveGameObject", buttons[2]);
                Set(script, "restartGameObject", buttons[3]);
                Set(script, "finishRaceGameObject", buttons[4]);
            }
    }

    static void Podium()
    {
        MakeCamera(Vector3.zero, Vector3.forward);
        var podium = Make("Podium", null, Vector3.zero);
        for (var i = 0; i < 4; i++)
            Make("Place" + (i + 1), podium.transform, new Vector3(i * 2 - 3, 2 - i * 0.5f, 10)).AddComponent<MeshRenderer>();
        var cup = Make("Cup", null, Vector3.zero).AddComponent<CupInitialization>();
        cup.textures = Textures("car", 4);
        cup.carsAsParent = podium;
        var goOn = Make("GoOn", null, new Vector3(0, -2.5f, 10));
        // GoOn gets only a box and its script, with no TextMesh, unlike the objects made by
        // Button.
        goOn.AddComponent<CupGoOnButton>().coll = Box(goOn, new Vector3(2, 0.8f, 0.2f), false);
        Button<CupIGotItButton>("IGotIt", null, new Vector3(0, -4, 10));
    }

    /// <summary>A test drive: the player's car at the origin heading +z, an AI car beside it where the controller has one, waypoints clockwise round them.</summary>
    static void Drive(string name)
    {
        Ground();
        var type = typeof(PhCarController).Assembly.GetType(name);
        // Eight waypoints sit at 45° steps around (14, 1, 0). Waypoint 4 falls at (-6, 1, 0),
        // where the AI car starts.
        var waypoints = Waypoints(new Vector3(14, 1, 0), 20, 8);
        var player = Car("PlayerCar", null, new Vector3(0, 1, 0), Vector3.forward, type);
        // An AI car is added only when the controller type declares a public aiPlayer field.
        var cars = type.GetField("aiPlayer") == null ? new[] { player } : new[] { player, Car("AICar", null, new Vector3(-6, 1, 0), Vector3.forward, type) };
        foreach (var car in cars)
        {
            Set(car, "navigationGameObject", waypoints);
            Set(car, "aiPlayer", car != player);
            // Per-controller values are set after Car's shared list, so they replace what it gave.
            if (name == "PhCarController")
                Set(car, "maxAngle", 1);
            if (name == "PhCarController_Scene37")
            {
                Set(car, "forward", 250);
                Set(car, "maxSpeed", 40);
            }
            if (name == "PhCarController_Scene34")
                car.rigidbody.mass = 50;
        }
        var camera = MakeCamera(new Vector3(0, 30, -30), Vector3.zero);
        camera.gameObject.AddComponent<FollowCamera>();
        // Placed 85 pixels from the left and 60 from the top, 10 units in front of the camera,
        // using the screen size at build time. At 320 by 480 that is viewport (0.27, 0.875).
        var gui = Make("InGameGui", null, camera.ViewportToWorldPoint(new Vector3(85f / Screen.width, 1 - 60f / Screen.height, 10)));
        gui.AddComponent<InGameGui>().texture = new Texture2D { name = "button" };
        // In a drive, the resume slot holds a ResetCarButton labelled Resume, and the finish slot
        // holds an empty FinishRace object with no script.
        PauseMenu(camera.transform, Button<ResetCarButton>("Resume", camera.transform, new Vector3(0, 1.5f, 10)).gameObject, Make("FinishRace", camera.transform, Vector3.zero));
    }
}
