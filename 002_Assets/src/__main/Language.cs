/*
 * On start, picks the localization language from the system language: Russian selects RU, English
 * selects EN, and any other makes no call.
 */
using UnityEngine;

[System.Serializable]
public class Language : MonoBehaviour{
	
	public Language():base(){
		
	}

	public virtual void Start(){
		SystemLanguage language = Application.systemLanguage;
				
		if(language == SystemLanguage.Russian) LocalizationText.SetLanguage("RU");
		else if(language == SystemLanguage.English) LocalizationText.SetLanguage("EN");
	}

	public virtual void Main(){
		
	}
}
