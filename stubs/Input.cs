// Stand-in for the game engine's time, input and camera (UnityEngine.Time, Input, Camera). There is
// no device here: the host sets the mouse from typed commands, and nothing touches the screen.
namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 1 / 60f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    /// <summary>
    /// The mouse in screen pixels; a button's Down and Up edges last one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static readonly bool[] held = new bool[2], down = new bool[2], up = new bool[2];

        public static int touchCount => 0;
        public static Touch GetTouch(int index) => new Touch { phase = TouchPhase.Canceled };
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => down[button];
        public static bool GetMouseButtonUp(int button) => up[button];

        /// <summary>
        /// Presses or releases a mouse button; the edge is seen in the next frame.
        /// </summary>
        public static void setButton(int button, bool pressed)
        {
            if (pressed && !held[button]) down[button] = true;
            if (!pressed && held[button]) up[button] = true;
            held[button] = pressed;
        }

        internal static void endFrame()
        {
            System.Array.Clear(down);
            System.Array.Clear(up);
        }

        internal static void reset()
        {
            endFrame();
            System.Array.Clear(held);
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// The main camera: orthographic, size 5, on a 1280x720 screen, so 72 pixels a unit.
    /// </summary>
    public class Camera
    {
        public static Camera main { get; } = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3((position.x - 640) / 72, (position.y - 360) / 72, 0);
    }
}
