// Stand-in for the engine's touch and mouse input (UnityEngine.Input, Touch, TouchPhase): set by the host or tests for the coming frame.
namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        private static Touch touch;

        public static int touchCount { get; private set; }

        public static Vector3 mousePosition { get; set; }

        public static Touch GetTouch(int index) => touch;

        // One touch for the coming frame; also moves the mouse position there.
        public static void SetTouch(TouchPhase phase, Vector2 position)
        {
            touch = new Touch { phase = phase, position = position };
            touchCount = 1;
            mousePosition = position;
        }

        public static void ClearTouches()
        {
            touchCount = 0;
        }

        // After a frame: Began turns Stationary, Ended is gone.
        internal static void EndFrame()
        {
            if (touch.phase == TouchPhase.Began)
            {
                touch.phase = TouchPhase.Stationary;
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                touchCount = 0;
            }
        }
    }
}
