// Stand-in for the Unity engine's player loop and coroutines: one call runs a frame, as the
// engine does, and the messages Awake, Update and OnDestroy are sent by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<Coroutine> coroutines = new List<Coroutine>();

        // Time advances, Update runs on each awake object, then the coroutines whose wait is over resume.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            // Each awake component gets only Update, unlike Unity, which also sends Start before
            // the first Update and sends LateUpdate after it.
            foreach (var obj in GameObject.scene.ToList())
                foreach (var component in obj.components.ToList())
                    if (obj.IsRunning && component.awake && !component.destroyed)
                        Send(component, "Update");
            foreach (var routine in coroutines.ToList())
            {
                // A coroutine ends here only when its owner is destroyed, unlike Unity, which also
                // stops it when the owner's GameObject is deactivated.
                if (routine.owner == null)
                    routine.done = true;
                else if (!routine.done && routine.IsReady)
                    Step(routine);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // Ends the run: every object is destroyed and the clock starts again.
        public static void Clear()
        {
            while (GameObject.scene.Count > 0)
                Object.Destroy(GameObject.scene[GameObject.scene.Count - 1]);
            coroutines.Clear();
            Time.time = 0;
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(Func<Coroutine, bool> match)
        {
            foreach (var coroutine in coroutines.Where(match))
                coroutine.done = true;
        }

        static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutine.done = true;
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            var seconds = coroutine.wait as WaitForSeconds;
            if (seconds != null)
                coroutine.resumeTime = Time.time + seconds.seconds;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                    return method;
            }
            return null;
        }

        internal static object Send(object target, string message)
        {
            var method = Find(target.GetType(), message);
            return method == null ? null : method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class MonoBehaviour : Component
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return PlayerLoop.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return PlayerLoop.Start(this, (IEnumerator)PlayerLoop.Send(this, methodName), methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        // Stops the coroutines of this object that were started by that name.
        public void StopCoroutine(string methodName)
        {
            PlayerLoop.Stop(c => c.owner == this && c.methodName == methodName);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;
        internal float resumeTime;
        internal bool done;

        // null waits a frame, WaitForSeconds its time, a Coroutine until that one has ended.
        internal bool IsReady
        {
            get
            {
                var inner = wait as Coroutine;
                if (inner != null)
                    return inner.done;
                // Any yielded value other than a Coroutine or a WaitForSeconds waits just one
                // frame here.
                return !(wait is WaitForSeconds) || Time.time >= resumeTime;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }
}
