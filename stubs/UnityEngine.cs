// Stand-in for the Unity engine's object model (UnityEngine): objects, components, coroutines and the
// host's frame loop, doing their plain work for the game's scripts. It is not Unity; see README.md.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays)
        {
            // The copies join the scene at once but get Awake only on the next Host.Step, whereas
            // Unity calls Awake on an active copy during Instantiate.
            Object copy = Host.Clone(original);
            Host.RootOf(copy).SetParent(parent, worldPositionStays);
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Host.Clone(original);
            Transform root = Host.RootOf(copy);
            root.SetParent(null, false);
            root.position = position;
            root.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Host.destroys.Add((obj, Time.time + t));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Host.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Transform transform { get { return (Transform)components[0]; } }

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity would also send OnEnable or OnDisable.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            // A script without a parameterless constructor is made as Unity makes it: from its fields alone.
            Type type = typeof(T);
            // Awake is not called here but on the next Host.Step; Unity calls it during
            // AddComponent on an active object.
            T component = (T)(type.GetConstructor(Type.EmptyTypes)?.Invoke(null) ?? RuntimeHelpers.GetUninitializedObject(type));
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            // Inactive children are searched too, while Unity's GetComponentInChildren skips
            // inactive objects by default.
            return GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            coroutine.Step();
            Host.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }

        public Vector3 position
        {
            // There is no scale here, so world positions use only the parent's position and
            // rotation; Unity also applies localScale.
            get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
            set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Resumes the routine unless what it last yielded still holds it back.
        internal void Step()
        {
            if (routine.Current is WaitUntil wait && !wait.predicate())
                return;
            if (routine.Current is Coroutine nested && !nested.done)
                return;
            done = !routine.MoveNext();
        }
    }

    public static class Time
    {
        /// <summary>
        /// This is one fixed step for every frame and can be set, where Unity measures each frame's
        /// length and makes deltaTime read-only.
        /// </summary>
        public static float deltaTime { get; set; } = 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
    }

    /// <summary>
    /// The host's part, which Unity itself plays: the scene's objects and one call a frame.
    /// </summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object target, float time)> destroys = new List<(Object, float)>();
        static HashSet<Component> awoken = new HashSet<Component>();
        static HashSet<Component> started = new HashSet<Component>();

        /// <summary>Clears the scene, the time and the keyboard.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            awoken.Clear();
            started.Clear();
            Time.time = 0;
            Input.Reset();
            SceneManagement.SceneManager.loadedScene = null;
        }

        /// <summary>Takes an object out of the scene, to be used as a prefab asset.</summary>
        public static GameObject MakePrefab(GameObject prefab)
        {
            objects.RemoveAll(Tree(prefab).Contains);
            return prefab;
        }

        /// <summary>Plays frames: Awake and Start once each, FixedUpdate, Update, coroutines, then due destroys.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Time.time += Time.deltaTime;
                List<MonoBehaviour> behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
                foreach (MonoBehaviour b in behaviours.Where(awoken.Add).ToList())
                    Send(b, "Awake");
                foreach (MonoBehaviour b in behaviours.Where(started.Add).ToList())
                    Send(b, "Start");
                // FixedUpdate comes exactly once per frame, where Unity runs it zero or more times
                // per frame on the fixedDeltaTime clock; LateUpdate and OnEnable are never sent.
                behaviours.ForEach(b => Send(b, "FixedUpdate"));
                behaviours.ForEach(b => Send(b, "Update"));

                foreach (Coroutine coroutine in coroutines.ToList())
                {
                    // A coroutine stops with its object, as in Unity.
                    if (IsLive(coroutine.owner))
                        coroutine.Step();
                    else
                        coroutine.done = true;
                }
                coroutines.RemoveAll(c => c.done);

                foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
                {
                    destroys.Remove(due);
                    if (due.target is GameObject go)
                    {
                        objects.RemoveAll(Tree(go).Contains);
                        go.transform.SetParent(null, false);
                    }
                    else if (due.target is Component component)
                        component.gameObject.components.Remove(component);
                }
                Input.EndFrame();
            }
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            if (!IsLive(behaviour))
                return;
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(behaviour, null);
        }

        // Still in the scene and active: the only behaviours that get messages and run coroutines.
        static bool IsLive(MonoBehaviour behaviour)
        {
            return objects.Contains(behaviour.gameObject) && behaviour.gameObject.activeInHierarchy;
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            return new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));
        }

        internal static Transform RootOf(Object copy)
        {
            return (copy as GameObject)?.transform ?? ((Component)copy).transform;
        }

        // Copies the whole tree with every field; references into the original lead to their copies.
        internal static Object Clone(Object original)
        {
            GameObject root = (original as GameObject) ?? ((Component)original).gameObject;
            Dictionary<object, object> copies = new Dictionary<object, object>();
            foreach (GameObject go in Tree(root))
            {
                copies[go] = RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
                foreach (Component component in go.components)
                    copies[component] = RuntimeHelpers.GetUninitializedObject(component.GetType());
            }
            foreach (KeyValuePair<object, object> pair in copies)
            {
                // Every field is copied, private and non-serialized ones included, and the name is
                // kept as is; Unity copies serialized data only and adds (Clone) to the name.
                for (Type type = pair.Key.GetType(); type != typeof(object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(pair.Value, CopyOf(field.GetValue(pair.Key), copies));
            }
            objects.AddRange(copies.Values.OfType<GameObject>());
            return (Object)copies[original];
        }

        static object CopyOf(object value, Dictionary<object, object> copies)
        {
            if (value != null && copies.TryGetValue(value, out object copy))
                return copy;
            // Arrays and other non-generic lists stay shared with the original, while Unity gives
            // a copy its own serialized arrays.
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    newList.Add(CopyOf(item, copies));
                return newList;
            }
            return value;
        }
    }
}
