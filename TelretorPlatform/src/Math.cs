using System.Collections.Generic;

namespace Telretor {
    /// <summary>
    /// A class rather than a static class, so that Telretor.Application.Math can derive from it.
    /// </summary>
    public class Math {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// From min to max, both included.
        /// </summary>
        public static int Random(int min, int max) {
            return random.Next(min, max + 1);
        }
        public static float Random(double min, double max) {
            return (float) (min + random.NextDouble() * (max - min));
        }
        /// <summary>
        /// True with the given chance in percent.
        /// </summary>
        public static bool Probably(double percent) {
            return random.NextDouble() * 100 < percent;
        }
        public static float Range(float value, float min, float max) {
            return value < min ? min : value > max ? max : value;
        }
        public static double Range(double value, double min, double max) {
            return value < min ? min : value > max ? max : value;
        }
        public static float Max(float a, float b) {
            return a > b ? a : b;
        }
        public static double Max(double a, double b) {
            return a > b ? a : b;
        }
        public static float Min(float a, float b) {
            return a < b ? a : b;
        }
        public static float Abs(float value) {
            return value < 0 ? -value : value;
        }
        public static double Rad2Deg(double radians) {
            return radians * 180 / System.Math.PI;
        }
    }

    public static class ListExtensions {
        /// <summary>
        /// Any one element; the list must not be empty.
        /// </summary>
        public static T Random<T>(this List<T> list) {
            return list[Math.Random(0, list.Count - 1)];
        }
    }
}
