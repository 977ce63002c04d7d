// The stand-in's own host part (not Unity API): the scene's objects and the frame loop that calls the
// scripts' messages, coroutines, Invokes and destruction in Unity's order. The host (example/, tests/)
// builds objects, then calls RunFrame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> scene = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        private static readonly List<(Object obj, double time)> destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private const double EPSILON = 1e-4;
        /// <summary>
        /// Time advances one fixedDeltaTime per frame because FixedUpdate is sent exactly once each
        /// frame, whereas Unity runs it zero or more times a frame by elapsed time.
        /// </summary>
        private static double Now => frameCount * (double)Time.fixedDeltaTime;

        public static int frameCount { get; private set; }
        public static bool quitRequested;

        /// <summary>Runs one frame of Time.deltaTime: Awake, Start, FixedUpdate, physics, Update, navigation, coroutines and Invokes, destruction, scene load.</summary>
        public static void RunFrame()
        {
            frameCount++;
            Input.NextFrame();
            foreach (GameObject go in scene.Where(g => g.transform.parent == null).ToList()) Wake(go);
            StartAll();
            Send("FixedUpdate");
            Physics.Step();
            // No LateUpdate follows Update here, unlike Unity, which sends it after every Update
            // pass.
            Send("Update");
            UnityEngine.AI.NavMeshAgent.StepAll();
            RunCoroutines();
            RunInvokes();
            RunDestroys();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>Takes a host-built object and its children out of the scene: a prefab gets no messages until copied.</summary>
        public static T MakePrefab<T>(T go) where T : Object
        {
            GameObject root = go as GameObject ?? (go as Component).gameObject;
            foreach (GameObject g in root.SelfAndDescendants())
            {
                g.inScene = false;
                scene.Remove(g);
            }
            return go;
        }

        internal static IEnumerable<GameObject> SceneObjects() => scene.Where(g => !g.destroyed).ToList();

        internal static void AddToScene(GameObject go)
        {
            foreach (GameObject g in go.SelfAndDescendants())
            {
                if (g.inScene) continue;
                g.inScene = true;
                scene.Add(g);
            }
        }

        internal static void Wake(GameObject root)
        {
            if (!root.inScene || !root.activeSelf) return;
            foreach (MonoBehaviour behaviour in root.components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.awoken || behaviour.destroyed) continue;
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (Transform child in root.transform.children.ToList()) Wake(child.gameObject);
        }

        private static IEnumerable<MonoBehaviour> Running() =>
            Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.awoken && b.enabled && !b.destroyed).ToList();

        private static void StartAll()
        {
            List<MonoBehaviour> waiting;
            while ((waiting = Running().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour behaviour in waiting)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Running())
            {
                if (behaviour.started && !behaviour.destroyed && behaviour.enabled) Call(behaviour, message);
            }
        }

        internal static void SendTo(GameObject go, string message, object argument)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.awoken && !behaviour.destroyed) Call(behaviour, message, argument);
            }
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            return methods[(type, name)] = found;
        }

        private static void Call(MonoBehaviour behaviour, string name, object argument = null)
        {
            MethodInfo method = Find(behaviour.GetType(), name);
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message} ({behaviour.GetType().Name}.{name})");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(owner, routine);
            if (Advance(coroutine)) coroutines.Add(coroutine);
            return coroutine;
        }

        private static bool Advance(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext()) return false;
            coroutine.resumeFrame = frameCount + 1;
            // Every yielded value other than WaitForSeconds resumes after one frame, so a yielded
            // Coroutine or WaitForFixedUpdate does not wait as in Unity, where a nested coroutine
            // is waited for until it ends.
            coroutine.resumeTime = coroutine.routine.Current is WaitForSeconds wait ? Now + wait.seconds : 0;
            return true;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                // Coroutines stop only when their owner is destroyed; deactivating the GameObject
                // leaves them running, whereas Unity stops them then.
                if (coroutine.owner.destroyed) coroutines.Remove(coroutine);
                else if (frameCount >= coroutine.resumeFrame && Now + EPSILON >= coroutine.resumeTime && !Advance(coroutine)) coroutines.Remove(coroutine);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, Now + delay));

        internal static void CancelInvokes(MonoBehaviour owner) => invokes.RemoveAll(i => i.owner == (object)owner);

        private static void RunInvokes()
        {
            foreach (var invoke in invokes.Where(i => Now + EPSILON >= i.time).OrderBy(i => i.time).ToList())
            {
                if (!invokes.Remove(invoke) || invoke.owner.destroyed) continue;
                Call(invoke.owner, invoke.method);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Now + delay));

        private static void RunDestroys()
        {
            foreach (var entry in destroys.Where(d => Now + EPSILON >= d.time).ToList())
            {
                destroys.Remove(entry);
                DestroyNow(entry.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component component && !(obj is Transform))
            {
                if (component is MonoBehaviour behaviour && behaviour.awoken) Call(behaviour, "OnDestroy");
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject root = obj as GameObject ?? (obj as Component)?.gameObject;
            if (root == null)
            {
                obj.destroyed = true;
                return;
            }
            List<GameObject> all = root.SelfAndDescendants().ToList();
            foreach (MonoBehaviour behaviour in all.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList())
            {
                Call(behaviour, "OnDestroy");
            }
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
                scene.Remove(g);
            }
            root.transform.SetParentLocal(null);
        }

        /// <summary>Ends the current scene: every object is destroyed, pending timers are dropped.</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject go in scene.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            scene.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            Physics.Clear();
        }
    }
}
