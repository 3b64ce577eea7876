// Stands in for the engine's animation, audio, navigation, tilemap and gizmo types: plain holders of what is set.

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
        }
    }

    public class Animation : Behaviour
    {
        public void Sample()
        {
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

        public void Play()
        {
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
