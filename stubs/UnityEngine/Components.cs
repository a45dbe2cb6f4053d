// Stand-in for the Unity engine's built-in components: Collider (a sphere of radius),
// CharacterController, Rigidbody, Camera, Animation (clips play for their length), AudioSource (no
// sound device: the state is all), GUITexture, and GUI (it draws nothing: there is no renderer).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    /// <summary>
    /// Takes no part in triggers.
    /// </summary>
    public class CharacterController : Collider
    {
        /// <summary>
        /// Moves the transform, never below the road at y = 0.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 position = transform.position + motion;
            if (position.y < 0)
            {
                position.y = 0;
            }
            transform.position = position;
        }
    }

    /// <summary>
    /// Each frame the engine moves the transform by velocity times deltaTime.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize;

        public static Camera mainCamera
        {
            get { return FindObjectOfType(typeof(Camera)) as Camera; }
        }
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, float> clips = new Dictionary<string, float>();
        string playing;
        string queued;
        float end;

        /// <summary>
        /// The host's: what the imported model would hold.
        /// </summary>
        public void AddClip(string clipName, float length)
        {
            clips[clipName] = length;
        }

        /// <summary>
        /// Starts the clip now, or lets it play on when it already plays.
        /// </summary>
        public bool Play(string clipName)
        {
            if (!clips.ContainsKey(clipName))
            {
                return false;
            }
            if (!IsPlaying(clipName))
            {
                Begin(clipName, Time.time);
            }
            queued = null;
            return true;
        }

        /// <summary>
        /// Starts the clip when the playing one ends, at once when none plays.
        /// </summary>
        public void PlayQueued(string clipName)
        {
            if (clips.ContainsKey(clipName))
            {
                queued = clipName;
                Advance();
            }
        }

        public bool IsPlaying(string clipName)
        {
            Advance();
            return playing == clipName;
        }

        void Advance()
        {
            if (playing != null && Time.time >= end)
            {
                playing = null;
            }
            if (playing == null && queued != null)
            {
                Begin(queued, Time.time);
                queued = null;
            }
        }

        void Begin(string clipName, float at)
        {
            playing = clipName;
            end = at + clips[clipName];
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
    }

    public static class GUI
    {
        public static readonly GUISkin skin = new GUISkin();

        public static void Label(Rect position, string text)
        {
        }
    }

    public class GUISkin
    {
        public readonly GUIStyle label = new GUIStyle();
    }

    public class GUIStyle
    {
        public int fontSize;
        public readonly GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }
}
