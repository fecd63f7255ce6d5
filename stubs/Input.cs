// A plain stand-in for Unity's Input: touches and the mouse, set by the player program before a frame.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] touches = new Touch[0];
        static bool mouseDown;
        static Vector3 mouse;

        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];

        public static Vector3 mousePosition => mouse;

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        /// <summary>Holds until set again.</summary>
        public static void SetTouches(params Touch[] touches) => Input.touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();

        /// <summary>Holds until set again; GetMouseButtonDown(0) is true while buttonDown.</summary>
        public static void SetMouse(bool buttonDown, Vector3 position)
        {
            mouseDown = buttonDown;
            mouse = position;
        }

        internal static void ResetState()
        {
            touches = new Touch[0];
            mouseDown = false;
            mouse = new Vector3(0, 0, 0);
        }
    }
}
