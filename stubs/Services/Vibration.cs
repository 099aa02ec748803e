// Stand-in for the device vibration: logs each vibration asked for.
using UnityEngine;

namespace Telretor {
    public static class Vibration {
        public enum Style { HEAVY }

        public static void Vibrate(Style style) {
            Debug.Log("Vibration: vibrate " + style);
        }
    }
}
