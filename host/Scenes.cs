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
        // game mode 2's level (GameModeInformationWindow's Go): a level like the others
        Engine.RegisterScene("BetaScene4", () => StandInLevel.Build("BetaScene4"));
        Engine.DefaultScene = StandInLevel.Build;
        // the level scenes (Engine.DefaultScene: the stand-in level for every level scene name of the levels
        // configuration) are registered here by the level helper.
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

    // the menus' scene: MainMenuLoader opens the screen (main menu, episode map or level chooser) over the
    // background, the top bar and the ambient sound and music; FacebookLoader shows the friends' requests;
    // DebugMenu shows in a development build only
    static void MainMenu()
    {
        Camera().AddComponent<MainMenuCameraScript>();
        new GameObject("Background").AddComponent<LevelMapBackground>().backgroundTextureName = "Core/UI/MainMenu/background";
        TopBar();
        Ambient();
        new GameObject("FacebookLoader").AddComponent<FacebookLoader>();
        new GameObject("MainMenuLoader").AddComponent<MainMenuLoader>();
        new GameObject("DebugMenu").AddComponent<DebugMenu>();
    }

    // right-aligned: the bank button, the gold, 5 + 3 idol slots around the idol bank's "+" (or the rubins), the timer
    static void TopBar()
    {
        TopMainMenuElements top = new GameObject("TopMainMenuElements").AddComponent<TopMainMenuElements>();
        top.logoBgRect = new Rect(0, 0, 440, 110);
        top.clickableLogoRect = new Rect(10, 10, 90, 90);
        top.currencyLabelRect = new Rect(105, 15, 120, 40);
        top.littleIdolLabelRect = new Rect(240, 15, 190, 40);
        top.bgLittleIdolRect = new Rect(105, 60, 28, 28);
        top.btnIdolPlusRect = new Rect(250, 58, 32, 32);
        top.rubinIconRect = new Rect(250, 58, 32, 32);
        top.rubinTextRect = new Rect(380, 58, 50, 32);
        top.fbFriendRect = new Rect(0, 0, 24, 24);
        top.clickableLogoStyle.normal.background = Texture("Core/UI/TopMenu/btn_bank");
        top.btnIdolStyle.normal.background = Texture("Core/UI/TopMenu/btn_idol_plus");
        top.logoBgTexture = Texture("Core/UI/TopMenu/background");
        top.littleIdolBgTexture = Texture("Core/UI/TopMenu/idol_slot");
        top.littleIdolTexture = Texture("Core/UI/TopMenu/idol");
        top.littleNotFullIdolTexture = Texture("Core/UI/TopMenu/idol_part");
        top.littleFBIdolTexture = Texture("Core/UI/TopMenu/idol_facebook");
        top.fbFriendBorderTexture = Texture("Core/UI/TopMenu/friend_border");
        top.treasureIconTexture = Texture("Core/UI/TopMenu/rubin");
        top.btnClickAudio = Resources.Load("Core/Sound/button_click", typeof(AudioClip)) as AudioClip;
        top.windowOpenAudio = Resources.Load("Core/Sound/window_open", typeof(AudioClip)) as AudioClip;
    }

    // AmbientController switches these two on and off with the settings from its Awake on
    static void Ambient()
    {
        GameObject ambient = new GameObject("Ambient");
        ambient.SetActive(false);
        AmbientController controller = ambient.AddComponent<AmbientController>();
        controller.soundGO = Looping(ambient, "AmbientSound", "Core/Sound/ambient");
        controller.musicGO = Looping(ambient, "Music", "Core/Sound/main_theme");
        ambient.SetActive(true);
    }

    static GameObject Looping(GameObject parent, string name, string clip)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = Resources.Load(clip, typeof(AudioClip)) as AudioClip;
        source.loop = true;
        return go;
    }

    static Texture2D Texture(string path)
    {
        return Resources.Load(path, typeof(Texture2D)) as Texture2D;
    }

    static GameObject Camera()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        return camera;
    }
}
