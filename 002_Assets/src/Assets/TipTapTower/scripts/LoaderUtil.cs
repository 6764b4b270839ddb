using UnityEngine;

// Scene changes go through the "Loader" scene, whose Loader reads the wanted scene from SharedPreferences.
public static class LoaderUtil
{
	public const string LOADER_SCENE = "Loader";

	public static void loadScene(string sceneName)
	{
		SharedPreferences.setProperty("scene", sceneName);
		Application.LoadLevel(LOADER_SCENE);
	}
}
