// Stand-in for the Unity engine's player loop (part of the UnityEngine stand-in), for the host alone
// (the example and the tests): it wakes scripts as Unity does, runs frames and coroutines, delivers
// pointer events and clears the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly object NoReceiver = new object();
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static KeyCode? keyDown;
        public static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> sceneLoads = new List<(string, LoadSceneMode, AsyncOperation)>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static float time;
        private static int frame;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public int frame;
        }

        public static IDictionary<string, string> Prefs { get { return PlayerPrefs.values; } }

        public static GameObject Root(string name)
        {
            return roots.FirstOrDefault(r => r.name == name);
        }

        /// <summary>
        /// One frame: Start for scripts that have not started, Update for the enabled scripts of
        /// active objects, then the coroutines that are due.
        /// </summary>
        public static void Frame(float deltaTime, KeyCode? key = null)
        {
            frame++;
            time += deltaTime;
            Time.deltaTime = deltaTime;
            keyDown = key;
            Behaviour[] all = roots.ToList().SelectMany(r => r.GetComponentsInChildren<Behaviour>()).ToArray();
            foreach (Behaviour b in all)
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine)
                    {
                        StartCoroutine((MonoBehaviour)b, routine);
                    }
                }
            }
            foreach (Behaviour b in all)
            {
                if (b.live && b.started)
                {
                    Send(b, "Update");
                }
            }
            foreach (Routine r in routines.ToList())
            {
                if (!r.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(r);
                }
                else if (r.frame < frame && time >= r.until)
                {
                    Step(r);
                }
            }
            keyDown = null;
        }

        /// <summary>
        /// A pointer event ("Enter", "Exit" or "Click") on an active object's event triggers.
        /// </summary>
        public static void Pointer(GameObject target, string kind)
        {
            if (!target.activeInHierarchy)
            {
                Console.WriteLine("[engine] " + target.name + " is not active");
                return;
            }
            foreach (EventTrigger trigger in target.GetComponents<EventTrigger>())
            {
                if (trigger.live)
                {
                    Send(trigger, "OnPointer" + kind, new PointerEventData());
                }
            }
        }

        /// <summary>
        /// Disables every script and empties the scene, the coroutines and the clock; PlayerPrefs,
        /// saved on the device, stay.
        /// </summary>
        public static void Clear()
        {
            foreach (GameObject root in roots.ToList())
            {
                root.SetActive(false);
            }
            roots.Clear();
            routines.Clear();
            sceneLoads.Clear();
            time = 0;
            frame = 0;
        }

        internal static void Wake(GameObject go)
        {
            foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>())
            {
                Refresh(b);
            }
        }

        internal static void Refresh(Behaviour b)
        {
            if (b.gameObject.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool live = b.enabled && b.gameObject.activeInHierarchy;
            if (live != b.live)
            {
                b.live = live;
                Send(b, live ? "OnEnable" : "OnDisable");
            }
        }

        /// <summary>
        /// Calls a script's method of that name, private ones too; an exception is logged, as
        /// Unity does, and the frame goes on.
        /// </summary>
        internal static object Send(Behaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
            {
                return NoReceiver;
            }
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        private static void Step(Routine r)
        {
            r.frame = frame;
            bool more = false;
            try
            {
                more = r.body.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.until = wait == null ? 0 : time + wait.seconds;
        }

        private static void LogException(Exception e)
        {
            string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + where);
        }
    }
}
