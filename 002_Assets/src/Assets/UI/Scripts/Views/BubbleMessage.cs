// Сообщение истории: текст (ключ локализации) или, при пустом тексте, появление персонажа.
[System.Serializable]
public class BubbleMessage
{
    public int ID;
    public string message;
    public bool isLeftCharacter;
    public string pathToCharacterPrefab;
}
