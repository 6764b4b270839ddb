// История: страницы с картинкой и сообщениями.
[System.Serializable]
public class Story
{
    public int index;
    public StoryPage[] list;
}

[System.Serializable]
public class StoryPage
{
    public string pathToBackground;
    public BubbleMessage[] messageList;
}
