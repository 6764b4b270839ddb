/*
 * Shows the level story's messages one at a time as text bubbles when something enters this
 * trigger, and pauses scaled game time while they are on screen. Each bubble takes this object as
 * its parent. finishLevelBubbleDisplay either moves on to the next message or ends the sequence by
 * restoring the time scale and deactivating this object.
 */
using UnityEngine;

[System.Serializable]
public class BubbleLauncher : MonoBehaviour
{

    private Story mCurrentStory;
    private int mCurPictureIndex;
    private int mCurMessageIndex;
    public int messageIndex;
    public virtual void OnTriggerEnter(Collider other)
    {
        mCurrentStory = MessageManager.sharedInstance.getLevelStoryWithIndex(messageIndex);
        
        mCurMessageIndex = 0;

        // Freezes time-scaled gameplay; every path in this class that ends the sequence sets the
        // scale back to 1.
        Time.timeScale = 0;

        recreateBubble();
    }

    public virtual void finishLevelBubbleDisplay()
    {
        // Example: with three messages, dismissing index 0 or 1 shows the next one, and dismissing
        // index 2 ends the sequence.
        if (mCurMessageIndex + 1 < mCurrentStory.list[mCurPictureIndex].messageList.Length)
        {
            mCurMessageIndex++;

            recreateBubble();
        }
        else
        {
            Time.timeScale = 1.0f;

            gameObject.SetActive(false);
        }
    }

    public virtual void recreateBubble()
    {
        // A missing story, or a picture or message index out of range, ends the sequence instead
        // of showing a bubble.
        if ((mCurrentStory != null) && 
            (mCurPictureIndex < mCurrentStory.list.Length) &&
             mCurMessageIndex < mCurrentStory.list[mCurPictureIndex].messageList.Length)
        { 
            BubbleMessage msgData = mCurrentStory.list[mCurPictureIndex].messageList[mCurMessageIndex];
            if (msgData != null)
            {
                // The bubble prefab is picked by which side the speaking character is on.
                GameObject bubble = LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/LevelBubble", !msgData.isLeftCharacter ? "RightTextBubble" : "LeftTextBubble");
                bubble.transform.parent = gameObject.transform;
                bubble.GetComponent<TextBubbles>().parent = gameObject;
                bubble.GetComponent<TextBubbles>().isLeftNoise = msgData.isLeftCharacter;
                bubble.GetComponent<TextBubbles>().initLevelMessageWithText(msgData.message, msgData.isLeftCharacter);
                bubble.GetComponent<TextBubbles>().fadeIn();
            }
            else
            {
                Time.timeScale = 1.0f;

                gameObject.SetActive(false);
            }

        }
        else
        {
            Time.timeScale = 1.0f;

            gameObject.SetActive(false);
        }
    }

}
