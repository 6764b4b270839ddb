using UnityEngine;

// Хранилище историй: истории экрана диалогов и истории-подсказки внутри уровня (префаб Core/prefabs/MessageManager).
[System.Serializable]
public class MessageManager : MonoBehaviour
{
    private static MessageManager msSharedInstance;

    // истории экрана диалогов: 1000, 1001, эпизод * 100 + уровень
    public Story[] storyList;
    // облачка внутри уровня: эпизод * 100 + уровень
    public Story[] levelStoryList;

    public static MessageManager sharedInstance {
        get {
            if (msSharedInstance == null)
                msSharedInstance = ((GameObject) Resources.Load("Core/prefabs/MessageManager")).GetComponent<MessageManager>();
            return msSharedInstance;
        }
    }

    public virtual Story getStoryWithIndex(int index) {
        return findStory(storyList, index);
    }

    public virtual Story getLevelStoryWithIndex(int index) {
        return findStory(levelStoryList, index);
    }

    private static Story findStory(Story[] list, int index) {
        foreach (Story story in list)
            if (story.index == index)
                return story;
        return null;
    }
}
