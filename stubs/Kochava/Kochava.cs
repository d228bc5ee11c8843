// Stands in for the Kochava attribution SDK (namespace Kochava), with the members that
// src/UnityInAppsIntegration.cs calls. The tracking service is not reached: Tracker.SendEvent
// writes one device log line with the event.
using System.Globalization;
using UnityEngine;

namespace Kochava
{
    public enum EventType { Purchase }

    public class Event
    {
        public Event(EventType type) { Type = type; }

        public EventType Type { get; }
        public double price;
        public string currency;
        public string name;
    }

    public static class Tracker
    {
        public static void SendEvent(Event e) =>
            Device.Log("tracker: " + e.Type + " " + e.name + " " + e.price.ToString(CultureInfo.InvariantCulture) + " " + e.currency);
    }
}
