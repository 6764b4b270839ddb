// Stand-in for Unity's Input, Touch, TouchPhase, Screen and SleepTimeout (UnityEngine), written for this project; not Unity's code.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }        // screen pixels, origin bottom-left
        public Vector2 deltaPosition { get; set; }   // since the last frame
        public TouchPhase phase { get; set; }
    }

    // One pointer, seen both as mouse button 0 and as touch finger 0.
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition { get { return InputState.ToScreen(InputState.sGuiPosition); } }

        public static bool GetMouseButton(int button) { return button == 0 && InputState.sHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && InputState.sEvent == EventType.MouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && InputState.sEvent == EventType.MouseUp; }

        public static int touchCount { get { return InputState.sTouching ? 1 : 0; } }
        public static Touch[] touches
        {
            get
            {
                if (!InputState.sTouching) return new Touch[0];
                return new[] { new Touch { fingerId = 0, position = mousePosition, deltaPosition = InputState.sDelta, phase = InputState.sPhase } };
            }
        }
    }

    public static class SleepTimeout
    {
        public const int SystemSetting = -2;
    }

    // The host and tests set the size; the game reads it.
    public static class Screen
    {
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }
}
