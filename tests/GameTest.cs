using System;
using System.Collections;
using System.Reflection;
using Services;
using Soomla.Store;
using UnityEngine;
using UnityEngine.StandIn;

// Base of every test class: a fresh engine (PlayerPrefs in memory), fresh service stand-ins, the game's
// singletons and session values dropped, English texts, the scenes registered.
public abstract class GameTest
{
    protected GameTest()
    {
        // With no prefs file, PlayerPrefs live in memory, so nothing carries over between tests or
        // runs.
        Engine.PrefsFile = null;
        Engine.DefaultScene = null;
        Engine.Reset();
        Application.systemLanguage = SystemLanguage.English;
        AdNetwork.Reset();
        Analytics.Reset();
        LocalNotifications.Reset();
        Facebook.Reset();
        Leaderboard.Reset();
        StoreRating.Reset();
        StoreStandIn.Reset();
        ResetSingletons();
        ((IDictionary)typeof(SharedPreferences).GetField("msProperties", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        LocalizationText.SetLanguage(LocalizationText.DEFAULT_LANGUAGE);
        Scenes.Register();
    }

    // Like a new start of the program: every lazily made singleton of the game (a static field of the
    // class's own type) is dropped; PlayerPrefs stay.
    protected static void ResetSingletons()
    {
        // Readonly and const fields are skipped because they cannot be set. Open generic type
        // definitions are skipped because their statics cannot be written.
        foreach (Type type in typeof(ShopManager).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (field.FieldType == type && !field.IsInitOnly && !field.IsLiteral && !type.IsGenericTypeDefinition)
                    field.SetValue(null, null);
    }
}
