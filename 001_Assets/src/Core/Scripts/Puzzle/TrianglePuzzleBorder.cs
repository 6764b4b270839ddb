/*
 * Draws the border texture over scaledRect at GUI depth 1. The puzzle board sets scaledRect in its
 * Start and again during the slide.
 */
using UnityEngine;

public class TrianglePuzzleBorder : MonoBehaviour {

    public Rect scaledRect;
    public Texture2D border;

    public void OnGUI() {
        GUI.depth = 1;
        GUI.DrawTexture(scaledRect, border);
    }
}
