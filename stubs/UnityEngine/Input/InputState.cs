// Stand-in for Unity's per-frame input sampling (UnityEngine), written for this project; not Unity's code.
namespace UnityEngine.StandIn
{
    // The pointer events queued by the host or a test (Engine.Pointer*); each frame takes the one queued before it.
    public static class InputState
    {
        static EventType sQueued = EventType.Ignore;
        static Vector2 sQueuedPosition;

        internal static EventType sEvent = EventType.Ignore;   // this frame's pointer event: MouseDown/MouseDrag/MouseMove/MouseUp or Ignore
        internal static Vector2 sGuiPosition, sDownPosition;  // GUI coords (origin top-left)
        internal static bool sHeld, sTouching;
        internal static TouchPhase sPhase;
        internal static Vector2 sDelta;                       // screen pixels since last frame

        public static void Reset()
        {
            sQueued = sEvent = EventType.Ignore;
            sGuiPosition = sDownPosition = sQueuedPosition = sDelta = Vector2.zero;
            sHeld = sTouching = false;
            Input.multiTouchEnabled = true;
            Screen.width = 1024;
            Screen.height = 768;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }

        internal static void Queue(EventType type, float x, float y)
        {
            sQueued = type;
            sQueuedPosition = new Vector2(x, y);
        }

        internal static Vector3 ToScreen(Vector2 gui) { return new Vector3(gui.x, Screen.height - gui.y, 0); }

        public static void BeginFrame()
        {
            Vector3 before = ToScreen(sGuiPosition);
            sEvent = sQueued;
            sQueued = EventType.Ignore;
            if (sEvent != EventType.Ignore) sGuiPosition = sQueuedPosition;
            Vector3 d = ToScreen(sGuiPosition) - before;
            sDelta = new Vector2(d.x, d.y);
            switch (sEvent)
            {
                case EventType.MouseDown:
                    sHeld = sTouching = true; sDownPosition = sGuiPosition; sPhase = TouchPhase.Began; sDelta = Vector2.zero;
                    break;
                case EventType.MouseUp: sHeld = false; sPhase = TouchPhase.Ended; break;
                default:
                    if (sHeld && sEvent == EventType.MouseMove) sEvent = EventType.MouseDrag;
                    sTouching = sHeld;
                    sPhase = sDelta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
                    break;
            }
        }
    }
}
