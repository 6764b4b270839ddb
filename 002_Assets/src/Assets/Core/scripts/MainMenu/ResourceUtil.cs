using System;
using UnityEngine;

// Resources that differ by language live under "Core/Localization/<language>/".
public static class ResourceUtil
{
    public static UnityEngine.Object loadLocalizebleResource(string name)
    {
        // Falls back to the default language folder. Returns null when neither folder holds the
        // resource.
        UnityEngine.Object resource = Resources.Load("Core/Localization/" + LocalizationText.language + "/" + name);
        if (resource == null)
            resource = Resources.Load("Core/Localization/" + LocalizationText.DEFAULT_LANGUAGE + "/" + name);
        return resource;
    }

    // frees what the last screen loaded and no longer uses
    public static void refreshAssets()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
