// Stand-in for the Unity engine's Time (one frame is 1/30 s), Random, Mathf, Debug (a line each
// on standard output), Physics, Screen (1024 x 768), Application and Input. The host sets the
// platform, the network, the keys held and the acceleration.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public const float deltaTime = 1 / 30f;
        internal static int frames;

        public static float time
        {
            get { return frames * deltaTime; }
        }
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>
        /// max is left out.
        /// </summary>
        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static float Log(float f, float p)
        {
            return (float)System.Math.Log(f, p);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            System.Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            System.Console.WriteLine("Error: " + message);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1024; }
        }

        public static int height
        {
            get { return 768; }
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool isEditor
        {
            get { return false; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        /// <summary>
        /// The load happens at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Engine.requestedLevel = index;
        }
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
        public static Vector3 acceleration;

        public static int touchCount
        {
            get { return 0; }
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        /// <summary>
        /// True on the first frame the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return held.Contains(key) && !heldBefore.Contains(key);
        }

        public static Touch GetTouch(int index)
        {
            return new Touch();
        }
    }
}
