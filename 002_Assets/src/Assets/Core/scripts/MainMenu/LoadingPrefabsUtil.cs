/*
 * Instantiates prefabs from Resources and names the new objects. Each helper fixes one prefab path
 * and object name, and the warning-window helper also hands the new WarningWindow the text it
 * draws.
 */
using UnityEngine;

// Creates the game's screens and windows from their prefabs under Resources "Core/prefabs".
public static class LoadingPrefabsUtil
{
    public static GameObject createGameObjectFromPrefab(string path)
    {
        // The as cast yields null when the loaded asset is not a GameObject.
        return Object.Instantiate(Resources.Load(path)) as GameObject;
    }

    public static GameObject createGameObjectFromPrefab(string path, string name)
    {
        GameObject gameObject = createGameObjectFromPrefab(path);
        // Renaming replaces the name Unity gives the copy, which otherwise ends in "(Clone)".
        gameObject.name = name;
        return gameObject;
    }

    public static GameObject instantiateMainMenuPrefab()
    {
        return createGameObjectFromPrefab("Core/prefabs/MainMenu", "MainMenu");
    }

    public static GameObject instantiateChooseEpisodePrefab()
    {
        return createGameObjectFromPrefab("Core/prefabs/ChooseEpisode", "ChooseEpisode");
    }

    public static GameObject instantiateChooseLevelPrefab()
    {
        return createGameObjectFromPrefab("Core/prefabs/ChooseLevel", "ChooseLevel");
    }

    public static GameObject instantiateIdolsBankWindow()
    {
        return createGameObjectFromPrefab("Core/prefabs/UI/IdolsBankWindow", "IdolsBankWindow");
    }

    public static GameObject instantiateBankWindow()
    {
        return createGameObjectFromPrefab("Core/prefabs/UI/BankWindow", "BankWindow");
    }

    public static GameObject instantiateWarningPuzzleWindow()
    {
        return createGameObjectFromPrefab("Core/prefabs/UI/PuzzleWarningWindow", "PuzzleWarningWindow");
    }

    public static GameObject instantiateWarningWindow(string text)
    {
        GameObject window = createGameObjectFromPrefab("Core/prefabs/UI/WarningWindow", "WarningWindow");
        // The text is set as soon as Instantiate returns, before the window's first OnGUI call, so
        // the window shows it from the first frame it is drawn.
        window.GetComponent<WarningWindow>().text = text;
        return window;
    }
}
