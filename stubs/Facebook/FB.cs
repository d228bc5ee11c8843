// Stands in for the social sign-in SDK (namespace Facebook.Unity), with the members that
// src/FacebookModel.cs calls. Sign-in is not rebuilt: FB.Init finishes on the next frame, and
// LogInWithReadPermissions logs in the one local user of this device (user id FB.LocalUserId) on
// the next frame, if Init has finished, and hands the callback its result. The state lasts one run
// of the app. Callbacks run on the engine's main loop. Each call writes one device log line.
using System;
using System.Collections.Generic;
using StandIns;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        /// <summary>Null when the call succeeded.</summary>
        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        internal AccessToken(string userId) { UserId = userId; }

        public string UserId { get; }

        public static AccessToken CurrentAccessToken => FB.S.token;
    }

    public static class FB
    {
        /// <summary>The id of the one local user whom a login signs in.</summary>
        public const string LocalUserId = "100000000000001";

        internal sealed class State
        {
            public bool initialized;
            public AccessToken token;
        }

        sealed class LoginResult : ILoginResult
        {
            public AccessToken AccessToken { get; set; }
            public string Error { get; set; }
        }

        static readonly PerRun<State> current = new PerRun<State>();
        internal static State S => current.Value;

        public static bool IsInitialized => S.initialized;

        public static bool IsLoggedIn => S.token != null;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            Device.Log("sign-in: init");
            var s = S;
            ServiceLoop.Later(() =>
            {
                s.initialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp() => Device.Log("sign-in: app activated");

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            Device.Log("sign-in: log in with " + string.Join(",", permissions ?? new string[0]));
            var s = S;
            ServiceLoop.Later(() =>
            {
                var result = new LoginResult();
                if (!s.initialized)
                    result.Error = "The sign-in service is not initialised (FB.Init)";
                else
                    result.AccessToken = s.token = new AccessToken(LocalUserId);
                callback?.Invoke(result);
            });
        }

        public static void LogOut()
        {
            Device.Log("sign-in: log out");
            S.token = null;
        }
    }
}
