// Stand-in for the Ketchapp publisher SDK (cross-promotion and square ads): an ad is available
// after a fetch and a show uses it up. Each call is logged.
using UnityEngine;

namespace Telretor.Platform {
    public static class Ketchapp {
        public static bool promotion;
        public static bool square;

        public static void FetchPromotion() {
            Debug.Log("Ketchapp: fetch promotion");
            promotion = true;
        }
        public static bool IsPromotionAvailable() {
            Debug.Log("Ketchapp: promotion available " + promotion);
            return promotion;
        }
        public static void ShowPromotion() {
            Debug.Log(promotion ? "Ketchapp: show promotion" : "Ketchapp: show promotion failed, none fetched");
            promotion = false;
        }
        public static void HidePromotion() {
            Debug.Log("Ketchapp: hide promotion");
        }
        public static void FetchSquare() {
            Debug.Log("Ketchapp: fetch square");
            square = true;
        }
        public static bool IsSquareAvailable() {
            Debug.Log("Ketchapp: square available " + square);
            return square;
        }
        public static void ShowSquare(double x, double y) {
            Debug.Log(square ? "Ketchapp: show square at " + x + ", " + y : "Ketchapp: show square failed, none fetched");
            square = false;
        }
        public static void HideSquare() {
            Debug.Log("Ketchapp: hide square");
        }
    }
}
