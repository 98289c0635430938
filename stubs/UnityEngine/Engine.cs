// Stand-in for Unity's player loop (no such class in Unity): holds the scene's objects, loads scenes
// through the host's SceneLoader, sends the scripts their messages by name and runs the fixed physics
// step with its wheel motors and trigger messages. A grounded wheel grips sideways: each step it pushes
// against a share of the body's sideways slip at the wheel, level with the centre of mass.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<int> SceneLoader;
        public static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static int pendingLevel = -1;
        public static bool quit;
        static double accumulator;
        /// <summary>The share of a grounded wheel's sideways slip that it takes away each fixed step.</summary>
        const float Grip = 0.05f;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Destroys every GameObject and builds scene n.</summary>
        public static void LoadLevel(int n)
        {
            // Every object is dropped, unlike Unity, which keeps objects marked with
            // DontDestroyOnLoad across a level load.
            gameObjects.Clear();
            components.Clear();
            colliders.Clear();
            touching.Clear();
            pendingLevel = -1;
            Application.loadedLevel = n;
            SceneLoader(n);
        }

        /// <summary>One frame of that much real time.</summary>
        public static void Frame(float seconds)
        {
            foreach (var b in Live())
                Wake(b);
            foreach (var b in Live())
                Begin(b);
            accumulator += seconds * Time.timeScale;
            while (Time.timeScale > 0 && accumulator >= Time.fixedDeltaTime - 1e-6)
            {
                accumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Send("FixedUpdate");
                Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = seconds * Time.timeScale;
            Send("Update");
            Send("LateUpdate");
            Send("OnGUI");
            Input.EndFrame();
            if (pendingLevel >= 0)
                LoadLevel(pendingLevel);
        }

        static List<Behaviour> Live()
        {
            var live = new List<Behaviour>();
            foreach (var c in components)
                if (c is Behaviour && c.gameObject.active)
                    live.Add((Behaviour)c);
            return live;
        }

        static void Wake(Behaviour b)
        {
            if (b.awoken)
                return;
            b.awoken = true;
            Call(b, "Awake");
        }

        static void Begin(Behaviour b)
        {
            Wake(b);
            if (b.started || !b.enabled)
                return;
            b.started = true;
            Call(b, "Start");
        }

        static void Send(string message)
        {
            foreach (var b in Live())
            {
                if (!b.gameObject.active || !b.enabled)
                    continue;
                Begin(b);
                Call(b, message);
            }
        }

        static void Call(Component c, string message, params object[] args)
        {
            var key = (c.GetType(), message);
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
                messages[key] = method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null && method.GetParameters().Length == args.Length)
                method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void Step(float dt)
        {
            foreach (var c in colliders.ToArray())
            {
                var wheel = c as WheelCollider;
                if (wheel == null || !wheel.live || wheel.attachedRigidbody == null || !wheel.isGrounded)
                    continue;
                var body = wheel.attachedRigidbody;
                var at = wheel.transform.position - body.transform.up * Vector3.Dot(wheel.transform.position - body.worldCenterOfMass, body.transform.up);
                var slip = Vector3.Dot(body.velocity + Vector3.Cross(body.angularVelocity, at - body.worldCenterOfMass), wheel.transform.right);
                // A wheel's forces here are a fixed share of sideways slip plus motorTorque over
                // radius. In Unity's WheelCollider, forces come from its suspension spring and its
                // forward and sideways friction curves.
                body.AddForceAtPosition(wheel.transform.right * (-slip * Grip * body.mass / dt), at);
                body.AddForceAtPosition(wheel.transform.forward * (wheel.motorTorque / wheel.radius), wheel.transform.position);
            }
            foreach (var c in components.ToArray())
                if (c is Rigidbody && c.gameObject.active)
                    ((Rigidbody)c).Step(dt);
            Triggers();
        }

        /// <summary>Enter, Stay and Exit for each trigger box and other box that overlap, where one belongs to a rigidbody.</summary>
        static void Triggers()
        {
            var now = new HashSet<(Collider, Collider)>();
            var boxes = colliders.FindAll(c => !(c is WheelCollider) && c.live);
            for (var i = 0; i < boxes.Count; i++)
                for (var j = i + 1; j < boxes.Count; j++)
                {
                    Collider a = boxes[i], b = boxes[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((a.isTrigger || b.isTrigger) && (ra != null || rb != null) && ra != rb && a.Overlaps(b))
                        now.Add((a, b));
                }
            foreach (var pair in now)
                Tell(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair))
                    Tell(pair, "OnTriggerExit");
            touching = now;
        }

        static void Tell((Collider, Collider) pair, string message)
        {
            TellSide(pair.Item1, pair.Item2, message);
            TellSide(pair.Item2, pair.Item1, message);
        }

        static void TellSide(Collider self, Collider other, string message)
        {
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject)
                targets.Add(body.gameObject);
            foreach (var target in targets)
                foreach (var c in target.components.ToArray())
                    if (c is Behaviour && target.active && ((Behaviour)c).enabled)
                        Call(c, message, other);
        }
    }
}
