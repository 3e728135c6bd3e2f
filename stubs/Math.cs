// Stand-in for the Unity engine's math, randomness, attributes and data folder, with only the
// members the game calls.
using System;
using System.IO;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        }
    }

    public static class Mathf
    {
        /// <summary>
        /// Values below 1 are compared within a fixed 1e-6 here, unlike Unity, whose smallest
        /// tolerance is eight times float.Epsilon.
        /// </summary>
        public static bool Approximately(float a, float b)
        {
            return Math.Abs(a - b) <= 1e-6f * Math.Max(1f, Math.Max(Math.Abs(a), Math.Abs(b)));
        }

        public static float MoveTowards(float current, float target, float maxDelta)
        {
            return Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
        }

        public static float Abs(float value)
        {
            return Math.Abs(value);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // max is excluded.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Application
    {
        // PERSISTENT_DATA_PATH sets the folder; else one under the system's temp folder.
        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Path.GetTempPath(), "TimeManagerEngine")).FullName; }
        }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }
}
