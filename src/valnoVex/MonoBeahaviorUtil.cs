using System;
using System.Collections;
using UnityEngine;

namespace valnoVex
{
    public static class MonoBeahaviorUtil
    {
        /// <summary>
        /// Waits for the request to finish (yield it from a coroutine of the owner), then reports
        /// whether it succeeded: true when the request has no error. The callers read www.text
        /// themselves and check it for emptiness.
        /// </summary>
        public static IEnumerator DoHttpRequest(this MonoBehaviour owner, WWW www, Action<bool> onDone)
        {
            yield return www;
            bool success = string.IsNullOrEmpty(www.error);
            if (!success)
            {
                Debugger.LogWarning("http request failed: " + www.url + " " + www.error);
            }
            if (onDone != null)
            {
                onDone(success);
            }
        }
    }
}
