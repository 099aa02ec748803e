/*
 * Reduces Unity's reachability report to three values: no connection, mobile data, or a local
 * network (reported as WIFI).
 */
using UnityEngine;

namespace Telretor.Platform {
    public class Internet {
        public enum Type {NONE, DATA, WIFI}

        public static Type Status() {
            switch (UnityEngine.Application.internetReachability) {
                case NetworkReachability.ReachableViaCarrierDataNetwork:
                    return Type.DATA;
                case NetworkReachability.ReachableViaLocalAreaNetwork:
                    return Type.WIFI;
                // NotReachable and any other value map to NONE.
                default:
                    return Type.NONE;
            }
        }
    }
}
