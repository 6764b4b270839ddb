// Stand-in for Unity's GUIUtility, Event and EventType (UnityEngine), written for this project; not Unity's code.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6, Repaint = 7, Layout = 8, Used = 12, Ignore = 11 }

    public class Event
    {
        // Set only while OnGUI runs.
        public static Event current { get; set; }

        public EventType type { get; set; }
        public int button { get; set; }
        public int clickCount { get; set; }
        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag || type == EventType.MouseMove; } }

        // The pointer in the coordinates of the current group (after GUI.matrix).
        public Vector2 mousePosition { get { return GuiRunner.ToLocal(InputState.sGuiPosition); } }

        public void Use() { type = EventType.Used; }
    }

    public static class GUIUtility
    {
        // The control holding the pointer since it went down on it (0 = none).
        public static int hotControl { get; set; }
        public static int keyboardControl { get; set; }

        // A modal window was drawn this frame or the last one.
        public static bool hasModalWindow { get { return GuiRunner.sModalThisFrame || GuiRunner.sModalLastFrame; } }

        // Pivots are in the current group's coordinates; angles in degrees, clockwise on screen.
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { AroundPivot(Quaternion.Euler(0, 0, angle), Vector3.one, pivotPoint); }
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { AroundPivot(Quaternion.identity, new Vector3(scale.x, scale.y, 1), pivotPoint); }

        static void AroundPivot(Quaternion rotation, Vector3 scale, Vector2 pivotPoint)
        {
            Vector3 p = GUIToScreenPoint(pivotPoint);
            GUI.matrix = Matrix4x4.TRS(p, rotation, scale) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
        }

        public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return GuiRunner.ToScreen(guiPoint); }
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return GuiRunner.ToLocal(screenPoint); }
    }
}
