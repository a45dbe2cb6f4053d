// Stand-in for the Unity engine's value types and enums: Vector3, Quaternion (it keeps the Euler
// angles), Rect, Color, Touch, Space, KeyCode, TouchPhase, RuntimePlatform, NetworkReachability.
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

        public static Vector3 zero
        {
            get { return new Vector3(); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    /// <summary>
    /// Keeps only Euler angles, while Unity's Quaternion holds x, y, z, w and does rotation math.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity
        {
            get { return new Quaternion(); }
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public static Color clear
        {
            get { return new Color(); }
        }
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public enum Space { World, Self }

    /// <summary>
    /// Three keys numbered 0 to 2, while Unity's KeyCode has many more and numbers Space as 32.
    /// </summary>
    public enum KeyCode { Space, LeftArrow, RightArrow }

    public enum TouchPhase { Began }

    public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
}
