// Stand-in for the Unity engine's scene and frame loop (UnityEngine.SceneManagement); it is not
// Unity. It holds the live objects and runs frames at the fixed frame time Time.deltaTime:
// Start once before a behaviour's first Update, Update while its object is active, then the
// coroutines that are due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal class Coroutine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public int resumeFrame;
            public double resumeTime;
        }

        public static readonly List<GameObject> objects = new List<GameObject>();
        private static double time;
        private static int frameCount;
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Destroys every object and its coroutines, so the next scene's singletons wake anew.
        /// </summary>
        public static void NewScene()
        {
            objects.ToList().ForEach(Object.Destroy);
            coroutines.Clear();
            Application.quitRequested = false;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0 && !Application.quitRequested; i--)
            {
                RunFrame();
            }
        }

        public static void RunFrame()
        {
            frameCount++;
            time += Time.deltaTime;
            var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Invoke(behaviour, "Start");
            }
            foreach (var behaviour in behaviours.Where(b => b != null && b.gameObject.activeInHierarchy))
            {
                Invoke(behaviour, "Update");
            }
            foreach (var coroutine in coroutines.ToList())
            {
                if (coroutine.owner == null)
                {
                    coroutines.Remove(coroutine);
                }
                else if (frameCount >= coroutine.resumeFrame && time >= coroutine.resumeTime - 1e-6)
                {
                    coroutines.Remove(coroutine);
                    Resume(coroutine);
                }
            }
        }

        /// <summary>
        /// Runs the routine to its next yield: null resumes it next frame, WaitForSeconds after
        /// that much game time.
        /// </summary>
        internal static void Resume(Coroutine coroutine)
        {
            try
            {
                if (!coroutine.routine.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("error: " + e);
                return;
            }
            coroutine.resumeFrame = frameCount + 1;
            coroutine.resumeTime = time + ((coroutine.routine.Current as WaitForSeconds)?.seconds ?? 0);
            coroutines.Add(coroutine);
        }

        /// <summary>
        /// Calls a behaviour's message method (Awake, Start, Update) by name; an error is logged and
        /// the frame goes on, as in the engine.
        /// </summary>
        internal static void Invoke(MonoBehaviour behaviour, string message)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine("error: " + e.InnerException);
            }
        }
    }
}
