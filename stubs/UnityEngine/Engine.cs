// Stand-in for the Unity engine: the engine's own part. It runs frames, delivers messages, resumes
// coroutines, copies and destroys objects; there is no physics simulation and no rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The frame loop that the example and the tests drive in the engine's place.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<(Object obj, double at)> doomed = new List<(Object, double)>();
        internal static int frameCount;

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy);

        /// <summary>Runs one frame of the given length: Start, Update, coroutines, LateUpdate, then due destroys.</summary>
        public static void Frame(float seconds)
        {
            // Each frame sends Start, Update and LateUpdate but never FixedUpdate, unlike Unity,
            // which also runs its physics steps and FixedUpdate.
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.elapsed += Time.deltaTime;
            Input.NextFrame();
            List<MonoBehaviour> scripts = Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour script in scripts.Where(s => !s.started && Runs(s)))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.started && Runs(s))) Call(script, "Update");
            foreach (Coroutine routine in coroutines.ToList())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy || routine.Ready && !routine.Step())
                    coroutines.Remove(routine);
            }
            foreach (MonoBehaviour script in scripts.Where(s => s.started && Runs(s))) Call(script, "LateUpdate");
            foreach (var due in doomed.Where(d => d.at <= Time.elapsed).ToList())
            {
                doomed.Remove(due);
                DestroyNow(due.obj);
            }
        }

        /// <summary>Clears the scene, time, timeScale, volume and keys, as a new test needs.</summary>
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            frameCount = 0;
            Time.elapsed = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Input.Clear();
        }

        static bool Runs(MonoBehaviour script) => script && script.enabled && script.gameObject.activeInHierarchy;

        internal static void Awake(MonoBehaviour script)
        {
            script.awoken = true;
            Call(script, "Awake");
        }

        internal static void AwakeAll(GameObject root)
        {
            foreach (GameObject g in root.Hierarchy().Where(g => g.activeInHierarchy).ToList())
                foreach (MonoBehaviour script in g.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
                    Awake(script);
        }

        internal static void Call(MonoBehaviour script, string name, object value = null)
        {
            MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                Safely(() => method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value }));
        }

        // An exception in a script is logged and the frame goes on.
        static bool Safely(Func<object> action)
        {
            try { return action() is not false; }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
                return false;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            if (coroutine.Step()) coroutines.Add(coroutine);
            return coroutine;
        }

        internal static bool Step(IEnumerator routine) => Safely(() => routine.MoveNext());

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, null, copies);
            foreach (Component component in copy.Hierarchy().SelectMany(g => g.components).ToList())
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        field.SetValue(component, CopyValue(field.GetValue(component), copies));
            copy.name = original.name + "(Clone)";
            // The copy is always made active here, whereas Unity's Instantiate keeps the
            // original's active state; an inactive original therefore yields a live copy in this
            // stub.
            copy.SetActive(true);
            return copy;
        }

        // References into the copied hierarchy point at the copies; arrays are copied as the engine serializes them.
        static object CopyValue(object value, Dictionary<Object, Object> copies)
        {
            if (value is Object reference && copies.TryGetValue(reference, out Object copy)) return copy;
            if (value is not Array array) return value;
            Array arrayCopy = (Array)array.Clone();
            for (int i = 0; i < arrayCopy.Length; i++) arrayCopy.SetValue(CopyValue(arrayCopy.GetValue(i), copies), i);
            return arrayCopy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.active = parent && source.activeSelf;
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            copies[source] = copy;
            copies[source.transform] = copy.transform;
            foreach (Component component in source.components.Where(c => c is not Transform))
            {
                Component componentCopy = (Component)component.Copy();
                componentCopy.gameObject = copy;
                if (componentCopy is MonoBehaviour script) script.awoken = script.started = false;
                copy.components.Add(componentCopy);
                copies[component] = componentCopy;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, copy.transform, copies);
            return copy;
        }

        internal static void Destroy(Object obj, float delay) => doomed.Add((obj, Time.elapsed + delay));

        static void DestroyNow(Object obj)
        {
            // No OnDestroy is sent to a destroyed script here, unlike Unity; this stub only marks
            // the objects destroyed and drops them from the scene.
            if (obj is Component component && obj is not Transform)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else if (obj is GameObject gameObject && gameObject)
            {
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                foreach (GameObject g in gameObject.Hierarchy().ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        int readyFrame;
        double readyTime;

        internal bool Ready => Engine.frameCount >= readyFrame && Time.elapsed >= readyTime;

        // Runs the routine to its next yield: null waits one frame, WaitForSeconds waits scaled time.
        internal bool Step()
        {
            if (!Engine.Step(routine)) return false;
            readyFrame = Engine.frameCount + 1;
            readyTime = routine.Current is WaitForSeconds wait ? Time.elapsed + wait.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        internal static double elapsed;
        public static float time => (float)elapsed;
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>The engine's part: a key pressed now is down during the next frame only.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        internal static void NextFrame()
        {
            down = pressed;
            pressed = new HashSet<KeyCode>();
        }

        internal static void Clear()
        {
            pressed.Clear();
            down.Clear();
        }
    }
}
