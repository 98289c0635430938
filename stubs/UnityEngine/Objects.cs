// Stand-in for Unity's object tree: Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform (world and local pose, children in order). No scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly List<Component> components = new List<Component>();
        bool activeState = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.gameObjects.Add(this);
            AddComponent<Transform>();
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public bool active { get { return activeState; } set { activeState = value; } }
        public bool activeSelf { get { return activeState; } }
        /// <summary>
        /// Only this object's own flag is read, so a child of a hidden parent still reports true.
        /// In Unity, activeInHierarchy is false under any inactive parent.
        /// </summary>
        public bool activeInHierarchy { get { return activeState; } }

        public void SetActive(bool value)
        {
            activeState = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            if (component is Collider)
                Engine.colliders.Add(component as Collider);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public Component GetComponentInChildren(Type type)
        {
            var all = GetComponentsInChildren(type);
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>
        /// Components on inactive objects are gathered too. Unity's GetComponentsInChildren(Type)
        /// skips inactive objects unless asked to include them.
        /// </summary>
        public Component[] GetComponentsInChildren(Type type)
        {
            var found = new List<Component>();
            Collect(transform, type, found);
            return found.ToArray();
        }

        static void Collect(Transform t, Type type, List<Component> found)
        {
            found.AddRange(t.gameObject.components.FindAll(type.IsInstanceOfType));
            foreach (Transform child in t)
                Collect(child, type, found);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform { get { return gameObject.transform; } }
        public Rigidbody rigidbody { get { return gameObject.GetComponent<Rigidbody>(); } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public bool active { get { return gameObject.active; } set { gameObject.active = value; } }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal bool awoken;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>Setting it keeps the world pose, as in the engine.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var p = position;
                var r = rotation;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * p;
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            return Quaternion.Inverse(rotation) * (p - position);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float degrees)
        {
            var q = Quaternion.AngleAxis(degrees, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void RotateAroundLocal(Vector3 axis, float degrees)
        {
            rotation = rotation * Quaternion.AngleAxis(degrees, axis);
        }

        public void LookAt(Vector3 target)
        {
            LookAt(target, Vector3.up);
        }

        public void LookAt(Vector3 target, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(target - position, worldUp);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
