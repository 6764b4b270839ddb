/*
 * On play start, opens the screen named by the stored MainMenuMode preference, or the main menu
 * when none is stored, and grants 150 money only the first time, tracked by the startEarnedMoney
 * key.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[Serializable]
public class MainMenuLoader:MonoBehaviour {
    public MainMenuLoader() {

    }

    public void Start() {
        if (Application.isPlaying)
        {
				object screen = SharedPreferences.getProperty("MainMenuMode");
				
				// A stored value that matches neither constant opens no screen.
				if(RuntimeServices.ToBool(screen))
				{
					if(RuntimeServices.EqualityOperator(screen, Constants.MENU_MAIN_MODE)){	
						LoadingPrefabsUtil.instantiateChooseLevelPrefab();
					}
					else if(RuntimeServices.EqualityOperator(screen, Constants.SELECT_EPISODE_MODE)){
						LoadingPrefabsUtil.instantiateChooseEpisodePrefab();
					}
				}
				else
				{
					LoadingPrefabsUtil.instantiateMainMenuPrefab();
				}
				
				if (PlayerPrefs.GetInt("startEarnedMoney", 0) == 0)
				{
					StatisticManager.sharedInstance.increaseMoney(150);
	
					PlayerPrefs.SetInt("startEarnedMoney", 1);
					PlayerPrefs.Save();
				}
		}
	}
}
