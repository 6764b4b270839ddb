// GUI and Input stand-in rules the game's jobs rest on: which control a click reaches, where
// groups, windows and layouts put controls, and what a drag looks like to Input.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class GuiTests
{
    public GuiTests() { Engine.Reset(); }

    public class Back : MonoBehaviour
    {
        public int clicks;
        void OnGUI() { GUI.depth = 2; if (GUI.Button(new Rect(0, 0, 400, 400), "back")) clicks++; }
    }

    public class Front : MonoBehaviour
    {
        public int clicks;
        void OnGUI() { GUI.depth = 1; if (GUI.Button(new Rect(50, 50, 100, 100), "front")) clicks++; }
    }

    // A modal window at (300, 200) with a group, a layout area and a disabled button inside.
    public class Modal : MonoBehaviour
    {
        public int ok, second, disabled;
        void OnGUI() { GUI.ModalWindow(0, new Rect(300, 200, 300, 300), Inside, "modal"); }
        void Inside(int id)
        {
            GUI.BeginGroup(new Rect(10, 20, 100, 100));
            if (GUI.Button(new Rect(5, 5, 50, 40), "ok")) ok++;
            GUI.EndGroup();
            GUILayout.BeginArea(new Rect(0, 150, 300, 100));
            GUILayout.Space(10);
            GUILayout.BeginHorizontal();
            GUILayout.Button("first", GUILayout.Width(40), GUILayout.Height(20));
            GUILayout.Space(5);
            if (GUILayout.Button("second", GUILayout.Width(60), GUILayout.Height(20))) second++;
            GUILayout.EndHorizontal();
            GUI.enabled = false;
            if (GUILayout.Button("disabled")) disabled++;
            GUILayout.EndArea();
        }
    }

    public class Phases : MonoBehaviour
    {
        public List<string> seen = new List<string>();
        void Update()
        {
            string s = (Input.GetMouseButtonDown(0) ? "D" : "") + (Input.GetMouseButton(0) ? "H" : "") + (Input.GetMouseButtonUp(0) ? "U" : "");
            foreach (Touch t in Input.touches) s += " " + t.phase + " " + t.position.x + "," + t.position.y + " " + t.deltaPosition.y;
            seen.Add(s);
        }
    }

    [Fact]
    public void AClickReachesOnlyTheTopmostControlAndOnlyTheModalWindowWhileOneIsOpen()
    {
        var back = new GameObject("b").AddComponent<Back>();
        var front = new GameObject("f").AddComponent<Front>();
        Engine.Frame();
        Engine.Click(60, 60);
        Assert.Equal((1, 0), (front.clicks, back.clicks));
        Engine.ClickControl("back");   // centre (200, 200) is outside the front button
        Assert.Equal((1, 1), (front.clicks, back.clicks));

        var modal = new GameObject("m").AddComponent<Modal>();
        Engine.Frame();
        Assert.True(GUIUtility.hasModalWindow);
        Engine.Click(60, 60);
        Assert.Equal((1, 1), (front.clicks, back.clicks));
        Engine.ClickControl("ok");
        Assert.Equal(1, modal.ok);
        Engine.Drag(320, 230, 60, 60, 2);   // a press that ends elsewhere clicks nothing
        Assert.Equal((1, 1, 1), (front.clicks, back.clicks, modal.ok));
    }

    [Fact]
    public void GroupWindowAndLayoutOffsetsPlaceControlsWhereClicksFindThem()
    {
        var modal = new GameObject("m").AddComponent<Modal>();
        Engine.Frame();
        Assert.Equal(new Rect(315, 225, 50, 40), Engine.Find("ok").Rect);
        Assert.Equal(new Rect(300, 360, 40, 20), Engine.Find("first").Rect);
        Assert.Equal(new Rect(345, 360, 60, 20), Engine.Find("second").Rect);
        Rect below = Engine.Find("disabled").Rect;   // under the row, as wide as the area
        Assert.Equal((300f, 380f, 300f), (below.x, below.y, below.width));
        Engine.ClickControl("second");
        Engine.ClickControl("disabled");
        Assert.Equal((1, 0, 0), (modal.second, modal.disabled, modal.ok));
        Assert.False(Engine.Find("disabled").Enabled);
    }

    [Fact]
    public void ADragIsSeenAsMouseButtonZeroAndTouchZeroWithPhasesAndBottomLeftPositions()
    {
        var p = new GameObject("p").AddComponent<Phases>();
        Engine.Drag(100, 700, 100, 600, 2);
        Engine.Frame();
        Assert.Equal(new[] { "DH Began 100,68 0", "H Moved 100,118 50", "H Moved 100,168 50", "U Ended 100,168 0", "" }, p.seen);
    }
}
