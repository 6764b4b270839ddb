/*
 * A debug-build-only menu: a top-right button toggles a centred GUILayout window whose buttons add
 * money, wipe saved progress, unlock levels or open the friends request window. Start and
 * OnValidate both compute the window rectangle, OnGUI draws the toggle and the window on each GUI
 * event, and drawMenu is the window's callback. Most actions also close the menu by clearing
 * mOpenedMenu, which OnGUI checks before drawing the window.
 */
using UnityEngine;


[System.Serializable]
[ExecuteInEditMode]
public class DebugMenu : MonoBehaviour
{
    public	int		screenWidth  = 200;
    public	int		screenHeight = 100;

    /// <summary>
    /// Fixed 150x50 button in the top-right corner, placed using Screen.width as it is when the
    /// component is created.
    /// </summary>
    private Rect	mOpenButtonRect = new Rect( Screen.width - 150, 0, 150, 50 );
    private Rect    mWindowRect;

    /// <summary>
    /// Flipped by the toggle button; the window is drawn only while this is true.
    /// </summary>
    private bool    mOpenedMenu  = false;

    public virtual void Start ()
    {
        // Runs the same rectangle calculation at play time, not only when inspector values change.
        OnValidate();
    }
	
    public virtual void OnGUI()
    {
        //	Set depth
        GUI.depth	=	0;

        // Debug.isDebugBuild is true in the editor and in development builds, so release players
        // never show the menu.
        if (Debug.isDebugBuild)
        {
            if ( GUI.Button( mOpenButtonRect, "Debug menu" ) )
            {
                mOpenedMenu = !mOpenedMenu;
            }
            
            if ( mOpenedMenu )
            {
                // Changes the shared GUI skin, so these scaled font sizes also apply to anything
                // drawn with it afterwards.
                GUI.skin.button.fontSize = ScreenController.convertFontSize(23);
                GUI.skin.window.fontSize = ScreenController.convertFontSize(23);
                // Keeps the rectangle GUILayout.Window returns, so the laid-out size carries over
                // to the next frame.
                mWindowRect  = GUILayout.Window( 0, mWindowRect, drawMenu, "Debug menu" );
            }
        }

    }

    /// <summary>
    /// Window callback run by GUILayout.Window; windowID is not used.
    /// </summary>
    public virtual void drawMenu( int windowID )
    {
        if( GUILayout.Button("Close" ) )
        {
            mOpenedMenu = false;
        }

        if( GUILayout.Button("Add 100 money" ) )
        {
            StatisticManager.sharedInstance.increaseMoney( 100 );
        }
        
        if ( GUILayout.Button( "Drop all data" ) )
        {
            dropAllData();
            mOpenedMenu = false;
        }
        
        if ( GUILayout.Button( "Unlock all levels" ) )
        {
            unlockAllLevels();
            MapManager.sharedInstance.increaseRubinCount();
            mOpenedMenu = false;
        }

        if ( GUILayout.Button("Requests" ) )
        {
            LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/FriendsRequestWindow", "FriendsRequestWindow");
            mOpenedMenu = false;
        }
    }
    
    /// <summary>
    /// Clears PlayerPrefs and the managers' state, then reopens the first episode and its first
    /// level so a fresh game can start. It needs at least one episode with at least one level.
    /// </summary>
    private void dropAllData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();

        StatisticManager.sharedInstance.purge();
        MapManager.sharedInstance.purge();
        LevelsMapConfiguration.Instance.purge();

        EpizodeItem episode = LevelsMapConfiguration.Instance.episodesList[0];
        episode.state = EpizodeState.OPENED;
        episode.levelList[0].state = LevelState.Opened;
        AchivementManager.Instance.ResetAchievements();
    }
    
    /// <summary>
    /// Marks every episode after the first as FINISHED, along with each of its levels. The first
    /// episode keeps its current state.
    /// </summary>
    private void unlockAllLevels()
    {
        LevelsMapConfiguration config	=	LevelsMapConfiguration.Instance;
        
        int iCount = 0;
        foreach( EpizodeItem item in config.episodesList )
        {
            ++iCount;
            // iCount reaches 1 only on the first item, so only that episode is skipped.
            if( iCount == 1 )
                continue;
            
			item.state = EpizodeState.FINISHED;
            foreach( LevelItem ilevel in item.levelList )
				ilevel.state = LevelState.Finished;
        }	
    }

    public virtual void OnValidate ()
    {
        mWindowRect = ScreenController.convertRect( new Rect(Screen.width / 2 - screenWidth / 2, Screen.height / 2 - screenHeight / 2, screenWidth, screenHeight) );
        // Re-centres using the converted size, because convertRect may change width and height.
        // For example, on a 1024x768 screen a converted 400x200 window gets x = 512 - 200 = 312
        // and y = 384 - 100 = 284.
        mWindowRect.x = Screen.width / 2 - mWindowRect.width * 0.5f;
        mWindowRect.y = Screen.height / 2 - mWindowRect.height * 0.5f;
    }
}
