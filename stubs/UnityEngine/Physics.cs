// Stand-in for Unity's physics: a Rigidbody moved by the forces it is given, box colliders hit by rays,
// wheel colliders that look for ground with a ray. No gravity and no contacts between solid colliders:
// bodies move only by forces, wheel motors and what the scripts set.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>Radians per second about the axis it points along.</summary>
        public Vector3 angularVelocity;
        /// <summary>Local to the body's transform.</summary>
        public Vector3 centerOfMass;
        public float mass = 1;
        internal Vector3 force;
        internal Vector3 torque;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        /// <summary>
        /// centerOfMass stays at the transform's origin until a script sets it. Unity works it out
        /// from the attached colliders unless it is assigned.
        /// </summary>
        internal Vector3 worldCenterOfMass { get { return transform.TransformPoint(centerOfMass); } }

        public void AddForceAtPosition(Vector3 f, Vector3 at)
        {
            force += f;
            torque += Vector3.Cross(at - worldCenterOfMass, f);
        }

        public void AddRelativeForce(Vector3 f)
        {
            force += transform.rotation * f;
        }

        public void AddTorque(Vector3 t)
        {
            torque += t;
        }

        /// <summary>One fixed step: the forces change the velocities, the velocities move the body.</summary>
        internal void Step(float dt)
        {
            velocity += force / mass * dt;
            // Torque is divided by mass alone, not by an inertia tensor as in Unity. So a torque
            // of 2 on a body of mass 1 adds 2 radians per second every second about the torque's
            // axis.
            angularVelocity += torque / mass * dt;
            force = Vector3.zero;
            torque = Vector3.zero;
            var center = worldCenterOfMass + velocity * dt;
            transform.position += velocity * dt;
            var turn = angularVelocity.magnitude * dt * 180 / (float)Math.PI;
            if (turn > 0)
                transform.RotateAround(center, angularVelocity, turn);
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    /// <summary>
    /// Only point and normal are filled in this stub. Unity's WheelHit also reports the collider
    /// touched, the suspension force and the slips.
    /// </summary>
    public struct WheelHit
    {
        public Vector3 point;
        public Vector3 normal;
    }

    /// <summary>A box: center and size in the local space of its transform.</summary>
    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;
        public bool enabled = true;

        internal bool live { get { return enabled && gameObject.active; } }

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.rigidbody != null)
                        return t.rigidbody;
                return null;
            }
        }

        internal Vector3 ToLocal(Vector3 p)
        {
            return transform.InverseTransformPoint(p) - center;
        }

        internal bool Contains(Vector3 p)
        {
            var l = ToLocal(p);
            return Math.Abs(l.x) <= size.x / 2 && Math.Abs(l.y) <= size.y / 2 && Math.Abs(l.z) <= size.z / 2;
        }

        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            var o = ToLocal(ray.origin);
            var d = Quaternion.Inverse(transform.rotation) * ray.direction.normalized;
            float near = 0, far = maxDistance;
            var normal = Vector3.zero;
            for (var i = 0; i < 3; i++)
            {
                var half = size[i] / 2;
                if (Math.Abs(d[i]) < 1e-7f)
                {
                    if (Math.Abs(o[i]) > half)
                        return false;
                    continue;
                }
                var t1 = (-half - o[i]) / d[i];
                var t2 = (half - o[i]) / d[i];
                if (t1 > t2)
                {
                    var swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > near)
                {
                    near = t1;
                    normal = Axis(i, -Math.Sign(d[i]));
                }
                far = Math.Min(far, t2);
                if (near > far)
                    return false;
            }
            hit.distance = near;
            hit.point = ray.origin + ray.direction.normalized * near;
            hit.normal = transform.rotation * normal;
            hit.collider = this;
            return true;
        }

        static Vector3 Axis(int i, float sign)
        {
            return new Vector3(i == 0 ? sign : 0, i == 1 ? sign : 0, i == 2 ? sign : 0);
        }

        internal Vector3[] Axes()
        {
            var r = transform.rotation;
            return new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward };
        }

        /// <summary>Separating-axis test of two boxes.</summary>
        internal bool Overlaps(Collider other)
        {
            var a = Axes();
            var b = other.Axes();
            var between = other.transform.TransformPoint(other.center) - transform.TransformPoint(center);
            var axes = new Vector3[15];
            for (var i = 0; i < 3; i++)
            {
                axes[i] = a[i];
                axes[3 + i] = b[i];
                for (var j = 0; j < 3; j++)
                    axes[6 + i * 3 + j] = Vector3.Cross(a[i], b[j]);
            }
            foreach (var axis in axes)
            {
                if (axis.sqrMagnitude < 1e-8f)
                    continue;
                float ra = 0, rb = 0;
                for (var i = 0; i < 3; i++)
                {
                    ra += Math.Abs(Vector3.Dot(a[i], axis)) * size[i] / 2;
                    rb += Math.Abs(Vector3.Dot(b[i], axis)) * other.size[i] / 2;
                }
                if (Math.Abs(Vector3.Dot(between, axis)) > ra + rb)
                    return false;
            }
            return true;
        }
    }

    public class WheelCollider : Collider
    {
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;
        public float motorTorque;

        public bool isGrounded
        {
            get
            {
                WheelHit hit;
                return GetGroundHit(out hit);
            }
        }

        public bool GetGroundHit(out WheelHit wheelHit)
        {
            RaycastHit hit;
            var grounded = Physics.Raycast(transform.position, -transform.up, out hit, suspensionDistance + radius);
            wheelHit = new WheelHit { point = hit.point, normal = hit.normal };
            return grounded;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest live solid box, leaving out wheels and boxes that hold the origin.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            var found = false;
            foreach (var c in Engine.colliders)
            {
                RaycastHit h;
                // Triggers are always skipped and layers play no part here. Unity's
                // Physics.Raycast by default hits triggers and skips the Ignore Raycast layer.
                if (c is WheelCollider || c.isTrigger || !c.live || c.Contains(origin))
                    continue;
                if (c.Raycast(new Ray(origin, direction), out h, maxDistance) && (!found || h.distance < hit.distance))
                {
                    hit = h;
                    found = true;
                }
            }
            return found;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (var c in Engine.colliders)
            {
                if (!c.live || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                var l = c.ToLocal(position);
                var nearest = new Vector3(Math.Clamp(l.x, -c.size.x / 2, c.size.x / 2), Math.Clamp(l.y, -c.size.y / 2, c.size.y / 2), Math.Clamp(l.z, -c.size.z / 2, c.size.z / 2));
                if ((l - nearest).sqrMagnitude <= radius * radius)
                    return true;
            }
            return false;
        }
    }
}
