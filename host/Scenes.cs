using UnityEngine;
using UnityEngine.StandIn;

// The scenes of the game, built from the scripts the code expects to find in them (Unity's scene files are
// not part of the scripts). Scene index = registration order, "Intro" first.
public static class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("Intro", Intro);
        Engine.RegisterScene("Loader", Loader);
        Engine.RegisterScene("MainMenu", MainMenu);
        // "BetaScene4" and the level scenes (Engine.DefaultScene: the stand-in level for every level scene
        // name of the levels configuration) are registered here by the menus and level helpers.
    }

    // the first scene: start-up (InitializeGame), the system language (Language) and the intro pictures
    static void Intro()
    {
        GameObject intro = new GameObject("Intro");
        intro.AddComponent<InitializeGame>();
        intro.AddComponent<Language>();
        intro.AddComponent<IntroScreen>().firstImage = Resources.Load("Core/UI/Intro/logo", typeof(Texture2D)) as Texture2D;
    }

    // the scene LoaderUtil.loadScene goes through
    static void Loader()
    {
        GameObject loader = new GameObject("Loader");
        loader.AddComponent<Loader>();
        loader.AddComponent<LoaderBackground>().backgroundTexture = Resources.Load("Core/UI/Loader/background", typeof(Texture2D)) as Texture2D;
    }

    static void MainMenu()
    {
        Camera();
        new GameObject("MainMenuLoader").AddComponent<MainMenuLoader>();
    }

    static void Camera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }
}
