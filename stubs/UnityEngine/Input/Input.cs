// Stand-in for Unity's Input, Touch, TouchPhase, Screen and KeyCode (UnityEngine), written for this project; not Unity's code.
// Surface with plain pointer state in this version; the GUI helper owns this folder.
namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get { return StandIn.InputState.sMouse; } }
        public static bool GetMouseButton(int button) { return button == 0 && StandIn.InputState.sDown; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && StandIn.InputState.sDown && !StandIn.InputState.sWasDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !StandIn.InputState.sDown && StandIn.InputState.sWasDown; }
        public static int touchCount { get { return 0; } }
        public static Touch[] touches { get { return new Touch[0]; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static float dpi { get { return 160f; } }
    }
}

namespace UnityEngine.StandIn
{
    // per-frame input state; hooks called by the engine
    public static class InputState
    {
        internal static Vector3 sMouse;
        internal static bool sDown, sWasDown, sNextDown;
        static Vector3 sNextMouse;

        public static void Reset()
        {
            sMouse = sNextMouse = Vector3.zero;
            sDown = sWasDown = sNextDown = false;
            Screen.width = 1024;
            Screen.height = 768;
        }

        public static void BeginFrame()
        {
            sWasDown = sDown;
            sDown = sNextDown;
            sMouse = sNextMouse;
        }

        // GUI coordinates (top-left) in, Input coordinates (bottom-left) kept
        internal static void Pointer(float x, float y, bool down)
        {
            sNextMouse = new Vector3(x, Screen.height - y, 0);
            sNextDown = down;
        }
    }
}
