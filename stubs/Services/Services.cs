// Stand-in for the game services (leaderboards): logs each score it is sent.
using UnityEngine;

namespace Telretor.Platform {
    public static class Services {
        public static void UpdateLeaderboard(int id, int score) {
            Debug.Log("Services: update leaderboard " + id + " with " + score);
        }
    }
}
