using UnityEngine;

// The game is laid out for a 1024 x 768 screen; these convert design sizes to the real Screen.
public static class ScreenController
{
    public const float DESIGN_WIDTH = 1024;
    public const float DESIGN_HEIGHT = 768;

    /// <summary>
    /// On 1136 x 640, scaleX is about 1.11 and scaleY about 0.83; the float constant keeps the
    /// division from truncating.
    /// </summary>
    public static float scaleX
    {
        get { return Screen.width / DESIGN_WIDTH; }
    }

    public static float scaleY
    {
        get { return Screen.height / DESIGN_HEIGHT; }
    }

    // one scale for both axes, so that shapes keep their proportions
    public static float scale
    {
        get { return Mathf.Min(scaleX, scaleY); }
    }

    /// <summary>
    /// Each axis is scaled on its own, so rects stretch when the screen is not 4:3.
    /// </summary>
    public static Rect convertRect(Rect rect)
    {
        return new Rect(rect.x * scaleX, rect.y * scaleY, rect.width * scaleX, rect.height * scaleY);
    }

    public static float convertWidth(float width)
    {
        return width * scaleX;
    }

    public static float convertHeight(float height)
    {
        return height * scaleY;
    }

    public static int convertFontSize(int size)
    {
        // Size 20 at scale 0.83 becomes 17.
        return Mathf.RoundToInt(size * scale);
    }

    public static Vector2 convertVector(Vector2 vector)
    {
        return new Vector2(vector.x * scaleX, vector.y * scaleY);
    }

    // a screen with twice the design resolution or more
    public static bool isRetina()
    {
        return Screen.width >= DESIGN_WIDTH * 2 || Screen.height >= DESIGN_HEIGHT * 2;
    }
}
