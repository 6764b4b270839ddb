/*
 * Draws a modal window from fixed design rects scaled to the screen, and its OK button destroys
 * the window's object, which stops the drawing.
 */
using System;
using UnityEngine;

// Component of prefab "Core/prefabs/UI/WarningWindow": a modal message with an OK button that closes it.
[Serializable]
public class WarningWindow : MonoBehaviour
{
    public string text;
    /// <summary>
    /// 312 = (1024 − 400) / 2 and 234 = (768 − 300) / 2 centre the window on the 1024 x 768 design
    /// screen.
    /// </summary>
    public Rect windowRect = new Rect(312, 234, 400, 300);
    public Rect textRect = new Rect(20, 40, 360, 160);
    public Rect okBtnRect = new Rect(140, 220, 120, 50);

    public virtual void OnGUI()
    {
        GUI.ModalWindow(0, ScreenController.convertRect(windowRect), windowAction, string.Empty);
    }

    public virtual void windowAction(int windowID)
    {
        GUI.Label(ScreenController.convertRect(textRect), text);
        if (GUI.Button(ScreenController.convertRect(okBtnRect), LocalizationText.GetText("okBtnLabel")))
            Destroy(gameObject);
    }
}
