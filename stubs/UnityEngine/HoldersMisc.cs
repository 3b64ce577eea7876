// Stands in for the engine's animation, audio, navigation, tilemap and gizmo types: plain holders that record what is played or set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>The state last started with Play.</summary>
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>How often Sample was called.</summary>
        public int sampleCount;

        public void Sample()
        {
            sampleCount++;
        }
    }

    /// <summary>A curve through its keys (time, value), straight between them, flat outside.</summary>
    [System.Serializable]
    public class AnimationCurve
    {
        private float[] times;
        private float[] values;

        private AnimationCurve()
        {
        }

        private AnimationCurve(float[] times, float[] values)
        {
            this.times = times;
            this.values = values;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new[] { timeStart, timeEnd }, new[] { valueStart, valueEnd });
        }

        public float Evaluate(float time)
        {
            if (time <= times[0])
            {
                return values[0];
            }
            for (int i = 1; i < times.Length; i++)
            {
                if (time <= times[i])
                {
                    return Mathf.Lerp(values[i - 1], values[i], (time - times[i - 1]) / (times[i] - times[i - 1]));
                }
            }
            return values[values.Length - 1];
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        /// <summary>Every clip started with Play, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void Play()
        {
            played.Add(clip);
        }
    }

    public struct BoundsInt
    {
    }

    public static class Gizmos
    {
        /// <summary>Gizmos are drawn only in an editor; there is none here.</summary>
        public static void DrawCube(Vector3 center, Vector3 size)
        {
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
    }
}

namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
    }
}
