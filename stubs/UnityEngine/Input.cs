// Stand-in for Unity's Input: mouse and touches, set by the host for each frame (the setters are stand-in only).
namespace UnityEngine
{
    public enum TouchPhase
    {
        Moved,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly bool[] pressed = new bool[2];
        private static readonly bool[] pressedLastFrame = new bool[2];
        private static readonly bool[] down = new bool[2];
        private static readonly bool[] up = new bool[2];
        private static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button)
        {
            return IsButton(button) && pressed[button];
        }

        // True for the one frame in which the button went down.
        public static bool GetMouseButtonDown(int button)
        {
            return IsButton(button) && down[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return IsButton(button) && up[button];
        }

        public static int touchCount
        {
            get { return touchList.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static void SetMousePosition(Vector3 screenPixels)
        {
            mousePosition = screenPixels;
        }

        public static void SetMouseButton(int button, bool isPressed)
        {
            if (IsButton(button)) pressed[button] = isPressed;
        }

        public static void SetTouches(params Touch[] touches)
        {
            touchList = touches == null ? new Touch[0] : (Touch[])touches.Clone();
        }

        // At the start of a frame: the edges from the previous frame's buttons to this frame's.
        internal static void BeginFrame()
        {
            for (int i = 0; i < pressed.Length; i++)
            {
                down[i] = pressed[i] && !pressedLastFrame[i];
                up[i] = !pressed[i] && pressedLastFrame[i];
                pressedLastFrame[i] = pressed[i];
            }
        }

        internal static void Clear()
        {
            for (int i = 0; i < pressed.Length; i++) pressed[i] = pressedLastFrame[i] = down[i] = up[i] = false;
            touchList = new Touch[0];
            mousePosition = Vector3.zero;
        }

        private static bool IsButton(int button)
        {
            return button >= 0 && button < pressed.Length;
        }
    }
}
