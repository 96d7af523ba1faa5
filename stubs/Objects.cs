// Plain stand-in for the Unity engine's objects, components and behaviours: only what the scripts call.
// Positions are world positions (a child does not move with its parent); a destroyed object == null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool gone => destroyed;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.gone;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Clones a GameObject and its components, active, at the given place.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject;
            var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // Each component is copied shallowly, so fields keep pointing at the original's
            // objects and the awoken and started flags are copied. The clone is also active even
            // when the original is inactive. In Unity, a clone keeps its original's active state,
            // its references are remapped to its own copies, and its behaviours get their own
            // Awake and Start.
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            return clone as T;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj as GameObject);

        public static Object FindObjectOfType(Type type) =>
            Engine.active.SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        internal readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string tag) => this.tag == tag;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.active.FirstOrDefault(o => o.name == name);
        public static GameObject FindWithTag(string tag) => Engine.active.FirstOrDefault(o => o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool gone => gameObject.destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        Transform parentTransform;
        readonly List<Transform> children = new();

        public Vector3 forward => rotation * Vector3.forward;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];
        public Transform Find(string name) => children.Find(c => c.gameObject.name == name);

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            const float deg = 180 / MathF.PI;
            rotation = Quaternion.Euler(-MathF.Asin(d.y / d.magnitude) * deg, MathF.Atan2(d.x, d.z) * deg, 0);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));

        /// <summary>The first part runs now; each yield waits one frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
        }

        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => ReferenceEquals(c.owner, this));
    }
}
