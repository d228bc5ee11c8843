// Shared by the service stand-ins in stubs/ (ads, billing, sign-in). Not an SDK: it runs each
// stand-in's answer on the engine's main loop one frame after it was asked, as the real services
// answer asynchronously, and it tells a new run of the app (the engine was reset or quit) so each
// service starts that run afresh, as after a process start.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StandIns
{
    public static class ServiceLoop
    {
        static Driver driver;
        static int run;
        static readonly List<(int frame, Action answer)> pending = new List<(int, Action)>();

        /// <summary>Changes when the engine has been reset or quit since the previous call.</summary>
        public static int Run
        {
            get { Ensure(); return driver.GetInstanceID(); }
        }

        /// <summary>Runs the answer in the next frame's Update, on the main loop, after those asked before it;
        /// an exception in one is logged (as a script exception in Unity) and does not stop the next.</summary>
        public static void Later(Action answer)
        {
            Ensure();
            pending.Add((Time.frameCount, answer));
        }

        static void Ensure()
        {
            if (driver != null) return;     // Unity's null: a reset or quit destroyed it
            pending.Clear();
            run++;
            var go = new GameObject("ServiceStandIns");
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<Driver>();
        }

        /// <summary>The hidden object whose Update fires the answers that are due.</summary>
        internal sealed class Driver : MonoBehaviour
        {
            void Update()
            {
                var due = pending.FindAll(p => p.frame < Time.frameCount);
                pending.RemoveAll(p => p.frame < Time.frameCount);
                foreach (var p in due)
                {
                    try { p.answer(); }
                    catch (System.Reflection.TargetInvocationException e) when (e.InnerException != null) { Debug.LogException(e.InnerException); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }

    /// <summary>A service's state for the current run of the app; made anew after a reset.</summary>
    public sealed class PerRun<T> where T : class, new()
    {
        int run;
        T value;

        public T Value
        {
            get
            {
                int now = ServiceLoop.Run;
                if (value == null || now != run) { run = now; value = new T(); }
                return value;
            }
        }
    }
}
