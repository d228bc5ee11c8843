// Stands in for the local-notification asset's NotificationManager (namespace
// Assets.SimpleAndroidNotifications), with the member that src/NotificationModel.cs calls. The
// asset's NotificationParams and NotificationIcon are in src/Assets/SimpleAndroidNotifications,
// which this assembly cannot see, so SendCustom takes the parameters as object and reads their
// fields by name. The device is not reached: each notification is kept in Scheduled (one per Id: a
// later one with the same Id replaces it, as on the phone) for a test to read, and each call writes
// one device log line.
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public static class NotificationManager
    {
        /// <summary>The NotificationParams scheduled now, in the order they came. A test may clear it.</summary>
        public static readonly List<object> Scheduled = new List<object>();

        public static void SendCustom(object notificationParams)
        {
            if (notificationParams == null) { Device.Log("notification: nothing to send"); return; }
            int id = Field<int>(notificationParams, "Id");
            Scheduled.RemoveAll(n => Field<int>(n, "Id") == id);
            Scheduled.Add(notificationParams);
            Device.Log("notification " + id + " in " + Field<System.TimeSpan>(notificationParams, "Delay") + ": "
                       + Field<string>(notificationParams, "Title") + " - " + Field<string>(notificationParams, "Message"));
        }

        static T Field<T>(object o, string name) =>
            o.GetType().GetField(name)?.GetValue(o) is T value ? value : default;
    }
}
