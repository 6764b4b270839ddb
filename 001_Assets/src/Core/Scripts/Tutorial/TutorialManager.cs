/*
 * Keeps tutorial arrows in step with tutorial messages. A lazily created singleton reads the
 * message list from TutorialMessageConfiguration. messageStarted spawns an arrow prefab for the
 * matching message and remembers it, and messageFinished destroys one remembered arrow that
 * matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Serializable data for one message. isGUIEffect picks between a screen position (GUIPosition) and
/// a world path (worldPositionList).
/// </summary>
[System.Serializable]
public class TutorialMessage {
    public bool isGUIEffect;
    public int levelIndex;
    public int epizodeIndex;
    public int messageID;
    public Vector2 GUIPosition;
    public Vector3[] worldPositionList;
}

public class TutorialManager {
    private TutorialMessageConfiguration mInfo;
    private List<GameObject> mStartedObject = new List<GameObject>();

    private static TutorialManager gsSharedInstance = null;
    /// <summary>
    /// Created on first access, and that first access also loads the configuration.
    /// </summary>
    public static TutorialManager sharedInstance {
        get {
            if (gsSharedInstance == null) {
                gsSharedInstance = new TutorialManager();
                gsSharedInstance.load();
            }
            return gsSharedInstance;
        }
    }

    public void load() {
        mInfo = TutorialMessageConfiguration.Instance;
    }

    /// <summary>
    /// Does nothing when no message matches. The prefab name and the object name follow
    /// isGUIEffect, and the arrow receives the message before its Start runs.
    /// </summary>
    public void messageStarted(int episodeIndex, int levelIndex, int messageID) {
        TutorialMessage msg = messageFor(episodeIndex, levelIndex, messageID);
        if (msg != null) {
            string name = "Core/prefabs/Tutorial/" + (msg.isGUIEffect ? "TutorialGUIArrow" : "TutorialArrow");
            GameObject aObj = UnityEngine.Object.Instantiate(Resources.Load(name)) as GameObject;
            aObj.name = msg.isGUIEffect ? "TutorialGUIArrow" : "TutorialArrow";
            aObj.GetComponent<TutorialArrow>().message = msg;
            mStartedObject.Add(aObj);
        }
    }

    public void messageFinished(int episodeIndex, int levelIndex, int messageID) {
        GameObject finishedArrow = null;
        // Drops arrows already destroyed elsewhere, which compare equal to null in Unity.
        mStartedObject.RemoveAll(arrow => arrow == null);
        foreach (GameObject arrow in mStartedObject) {
            TutorialMessage mess = arrow.GetComponent<TutorialArrow>().message;
            // Uses the same rule as messageFor. When several arrows match, the last one in the
            // list is removed.
            if (mess.epizodeIndex == episodeIndex && mess.levelIndex == levelIndex || mess.messageID == messageID) {
                finishedArrow = arrow;
            }
        }
        if (finishedArrow != null) {
            mStartedObject.Remove(finishedArrow);
            finishedArrow.transform.parent = null;
            UnityEngine.Object.Destroy(finishedArrow);
        }
    }

    /// <summary>
    /// Returns the first message whose episode and level both match, or whose messageID matches.
    /// Because &amp;&amp; binds tighter than ||, an equal episode and level is enough on its own.
    /// </summary>
    private TutorialMessage messageFor(int episodeIndex, int levelIndex, int messageID) {
        TutorialMessage aResult = null;

        foreach (TutorialMessage aMessage in mInfo.messageList) {
            if (aMessage.epizodeIndex == episodeIndex && aMessage.levelIndex == levelIndex || aMessage.messageID == messageID) {
                aResult = aMessage;
                break;
            }
        }

        return aResult;
    }
}
