/*
 * Instance loads the prefab from Resources on its first use and returns the component of that
 * loaded asset, without instantiating it, on this and every later call.
 */
using UnityEngine;

// Сообщения обучения (стрелки), префаб Core/prefabs/Tutorial/TutorialMessageConfiguration.
[System.Serializable]
public class TutorialMessageConfiguration : MonoBehaviour {
    private static TutorialMessageConfiguration msInstance;

    public TutorialMessage[] messageList;

    public static TutorialMessageConfiguration Instance {
        get {
            if (msInstance == null)
                msInstance = ((GameObject) Resources.Load("Core/prefabs/Tutorial/TutorialMessageConfiguration")).GetComponent<TutorialMessageConfiguration>();
            return msInstance;
        }
    }
}
