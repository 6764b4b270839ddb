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

        // The pointer in the coordinates of the current group (after GUI.matrix).
        public Vector2 mousePosition { get { return GuiRunner.ToLocal(InputState.sGuiPosition); } }

        public void Use() { type = EventType.Used; }
    }

    public static class GUIUtility
    {
        // The control holding the pointer since it went down on it (0 = none).
        public static int hotControl { get; set; }

        // A modal window was drawn this frame or the last one.
        public static bool hasModalWindow { get { return GuiRunner.sModalThisFrame || GuiRunner.sModalLastFrame; } }

        // The pivot is in the current group's coordinates; the angle in degrees, clockwise on screen.
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
            Vector3 p = GuiRunner.ToScreen(pivotPoint);
            GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
        }
    }
}
