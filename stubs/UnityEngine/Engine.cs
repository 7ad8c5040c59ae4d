// Stand-in for Unity's engine (UnityEngine): objects, components, the frame loop, coroutines and circle
// 2D physics, just as far as the game's scripts call them. Not Unity's code. The host (the example or a
// test) builds scenes, feeds Input and calls Engine.Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        internal virtual bool alive => !destroyed;

        public static implicit operator bool(Object o) => o is not null && o.alive;

        public static GameObject Instantiate(GameObject original) => Engine.Clone(original);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = Engine.Clone(original);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return clone;
        }

        /// <summary>Takes the object out of the scene at the end of the frame in which t seconds of game time have passed.</summary>
        public static void Destroy(GameObject obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>A prefab is made with inScene false: nothing updates, finds or touches it.</summary>
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (inScene)
            {
                Engine.scene.Add(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake at once on a component added to an active object; here Awake and
            // Start wait for the next Engine.Step.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.scene.Find(g => g.tag == tag);
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }

        internal override bool alive => gameObject.alive;

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t; t = t.parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default;
        }

        internal Component CloneFor(GameObject owner)
        {
            Component clone = (Component)MemberwiseClone();
            clone.gameObject = owner;
            clone.awoken = clone.started = false;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield at once.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain field: setting it keeps localPosition, so the world position moves, while
        /// Unity's parent property keeps the world position.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parent ? parent.position + parent.rotation * localPosition : localPosition;
            set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 up => rotation * Vector3.up;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// No gravity here: bodies move only by velocity, while a Unity Rigidbody2D falls under
        /// Physics2D.gravity by default.
        /// </summary>
        public Vector2 velocity;
    }

    /// <summary>A circle of the given radius around its object.</summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Collision
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Sprite : Object
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            ignored.Add((layer1, layer2));
            ignored.Add((layer2, layer1));
        }
    }

    /// <summary>The host's side of the engine: the live scene and one frame of 0.02 s real time.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(GameObject obj, float due)> destroys = new List<(GameObject, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> coroutines = new List<(MonoBehaviour, IEnumerator, float)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static void Step()
        {
            SceneManagement.SceneManager.Load();
            Time.deltaTime = 0.02f * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> live = All<MonoBehaviour>().ToList();
            // Awake, Start, FixedUpdate and Update are called even when enabled is false, while
            // Unity skips all but Awake for a disabled behaviour.
            foreach (MonoBehaviour b in live.Where(b => !b.awoken))
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            if (Time.timeScale > 0)
            {
                live.ForEach(b => Call(b, "FixedUpdate"));
                Physics();
            }
            live.ForEach(b => Call(b, "Update"));
            coroutines.RemoveAll(c => !c.owner);
            foreach (var c in coroutines.Where(c => Time.time >= c.due).ToList())
            {
                coroutines.Remove(c);
                Resume(c.owner, c.routine);
            }
            foreach (var d in destroys.Where(d => Time.time >= d.due).ToList())
            {
                d.obj.destroyed = true;
                scene.Remove(d.obj);
            }
            destroys.RemoveAll(d => d.obj.destroyed);
        }

        internal static void Clear()
        {
            scene.ForEach(g => g.destroyed = true);
            scene.Clear();
            destroys.Clear();
            coroutines.Clear();
            contacts.Clear();
        }

        internal static GameObject Clone(GameObject original)
        {
            GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            clone.transform.localPosition = original.transform.position;
            clone.transform.localRotation = original.transform.rotation;
            clone.transform.localScale = original.transform.localScale;
            // Only the object's own components are copied and its child objects are not cloned,
            // while Unity's Instantiate copies the whole hierarchy.
            clone.components.AddRange(original.components.Skip(1).Select(c => c.CloneFor(clone)));
            return clone;
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                // A routine yielding null or anything but WaitForSeconds is due at once, so if
                // added before this frame's coroutine pass it resumes in the same frame, while
                // Unity waits for the next frame.
                coroutines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f)));
            }
        }

        static void Physics()
        {
            foreach (Rigidbody2D body in All<Rigidbody2D>())
            {
                body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
            }
            List<Collider2D> colliders = All<Collider2D>().ToList();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    float reach = a.radius + b.radius;
                    if (a.gameObject == b.gameObject || Physics2D.ignored.Contains((a.gameObject.layer, b.gameObject.layer)) || (a.transform.position - b.transform.position).sqrMagnitude > reach * reach)
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (contacts.Contains((a, b)))
                    {
                        continue;
                    }
                    // Contacts only send messages: non-trigger bodies are not pushed apart, and
                    // neither object needs a Rigidbody2D, unlike Unity.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            }
            contacts = touching;
        }

        static IEnumerable<T> All<T>() => scene.SelectMany(g => g.components).OfType<T>();

        static void Send(GameObject target, string message, object argument)
        {
            target.components.OfType<MonoBehaviour>().ToList().ForEach(b => Call(b, message, argument));
        }

        /// <summary>Calls a message by name, as Unity does, private methods too.</summary>
        static void Call(MonoBehaviour b, string message, params object[] arguments)
        {
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, arguments);
        }
    }
}
