// Plain stand-in for the Unity engine's player loop, run by the host (example/): one Step is one frame of
// 0.02 s. Messages are found by name, as the engine does. No rendering, gravity, bounce or camera blend.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float time { get; private set; }

        internal static readonly List<GameObject> objects = new(), doomed = new();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new();
        static readonly HashSet<(Collider, Collider)> touching = new();

        internal static IEnumerable<GameObject> active => objects.Where(o => o.activeSelf && !o.destroyed);

        /// <summary>Removes every object, so a scene can be built anew.</summary>
        public static void Clear()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            doomed.Clear();
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            Input.Hold();
            Input.Hold();
            time = 0;
        }

        /// <summary>One frame with these keys held.</summary>
        public static void Step(params KeyCode[] held)
        {
            Input.Hold(held);
            var waiting = coroutines.ToList();
            Wake();
            // FixedUpdate runs exactly once per frame here. Unity may run it zero or several times
            // in a frame, depending on the frame time.
            Send("FixedUpdate");
            Physics();
            Send("Update");
            foreach (var invoke in invokes.Where(i => i.due <= time + 0.001f).ToList())
            {
                invokes.Remove(invoke);
                if (Runs(invoke.owner)) Call(invoke.owner, invoke.method);
            }
            foreach (var coroutine in waiting)
            {
                if (coroutines.Contains(coroutine) && (!Runs(coroutine.owner) || !coroutine.routine.MoveNext()))
                {
                    coroutines.Remove(coroutine);
                }
            }
            Send("LateUpdate");
            foreach (var o in doomed)
            {
                // Unity sends no OnTriggerExit, OnTriggerStay or OnCollisionExit here, unlike
                // Unity, which sends them when contacts end or persist.
                o.destroyed = true;
                objects.Remove(o);
            }
            doomed.Clear();
            time += Time.deltaTime;
        }

        static bool Runs(MonoBehaviour b) => b != null && b.gameObject.activeSelf;

        static List<MonoBehaviour> Behaviours() => active.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Awake, then Start, for active behaviours that have not had them.</summary>
        static void Wake()
        {
            for (MonoBehaviour b; (b = Behaviours().Find(x => !x.awoken)) != null;)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        static void Send(string message)
        {
            foreach (var b in Behaviours().Where(b => b.started)) Call(b, message);
        }

        static void Message(GameObject target, string message, object argument)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList()) Call(b, message, argument);
        }

        static void Call(MonoBehaviour b, string method, params object[] args)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length)
            {
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        /// <summary>Velocity moves each body; colliders whose bounds newly overlap, one with a Rigidbody,
        /// get OnTriggerEnter when either is a trigger, else OnCollisionEnter.</summary>
        static void Physics()
        {
            foreach (var body in active.SelectMany(o => o.components.OfType<Rigidbody>()))
            {
                // Bodies pass through each other in this stub. Unlike Unity physics, a non-trigger
                // collision changes no velocity or position.
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var colliders = active.SelectMany(o => o.components.OfType<Collider>()).ToList();
            touching.RemoveWhere(p => !colliders.Contains(p.Item1) || !colliders.Contains(p.Item2) || !p.Item1.Overlaps(p.Item2));
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null
                        || !a.Overlaps(b) || !touching.Add((a, b)))
                    {
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        Message(a.gameObject, "OnTriggerEnter", b);
                        Message(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Message(a.gameObject, "OnCollisionEnter", new Collision(b.gameObject));
                        Message(b.gameObject, "OnCollisionEnter", new Collision(a.gameObject));
                    }
                }
            }
        }
    }
}
