/*
 * Wraps Unity's Debug logging behind a private DEBUG switch: each method returns without logging
 * while the switch is false, and the one-argument overloads forward with a null context.
 */
using System;
using UnityEngine;

namespace valnoVex
{
    public class Debugger
    {

        /// <summary>
        /// Starts false and nothing in this class changes it, so as written every call here logs
        /// nothing.
        /// </summary>
        private static bool DEBUG = false;

        public static void Log(object message)
        {
            Debugger.Log(message, (UnityEngine.Object)null);
        }

        public static void Log(object message, UnityEngine.Object context)
        {
            if (!Debugger.DEBUG)
                return;
            UnityEngine.Debug.Log(message, context);
        }

        public static void LogError(object message)
        {
            Debugger.LogError(message, (UnityEngine.Object)null);
        }

        public static void LogError(object message, UnityEngine.Object context)
        {
            if (!Debugger.DEBUG)
                return;
            UnityEngine.Debug.LogError(message, context);
        }

        public static void LogWarning(object message)
        {
            Debugger.LogWarning(message, (UnityEngine.Object)null);
        }

        public static void LogWarning(object message, UnityEngine.Object context)
        {
            if (!Debugger.DEBUG)
                return;
            UnityEngine.Debug.LogWarning(message, context);
        }
    }
}
