// Stand-in for the analytics tracker: logs each event it is sent.
using UnityEngine;

namespace Telretor.Platform {
    public enum TrackType { USER, FIREBASE }
}

namespace Telretor.Platform.Tracker {
    public static class Events {
        public static void Send(TrackType type, string category, string action, object value) {
            Debug.Log("Tracker: " + type + " " + category + " " + action + " " + value);
        }
    }
}
