/*
 * Returns display text by key for the chosen language, falling back to the default language and
 * then to the key itself. Each language's text asset of key=value lines is parsed on first use and
 * cached for the rest of the run.
 */
using System.Collections.Generic;
using UnityEngine;

public static class LocalizationText
{
    public const string DEFAULT_LANGUAGE = "EN";
    const string TEXTS_PATH = "Core/Localization/";

    static string msLanguage = DEFAULT_LANGUAGE;
    static Dictionary<string, Dictionary<string, string>> msTexts = new Dictionary<string, Dictionary<string, string>>();

    public static string language
    {
        get { return msLanguage; }
    }

    public static void SetLanguage(string language)
    {
        msLanguage = language;
    }

    public static string GetText(string key)
    {
        string text;
        // Example: language "DE" without key "ok" uses the EN text; if EN lacks it too, "ok"
        // itself comes back.
        if (textsFor(msLanguage).TryGetValue(key, out text) || textsFor(DEFAULT_LANGUAGE).TryGetValue(key, out text))
            return text;
        return key;
    }

    static Dictionary<string, string> textsFor(string language)
    {
        Dictionary<string, string> texts;
        if (!msTexts.TryGetValue(language, out texts)) {
            texts = new Dictionary<string, string>();
            TextAsset file = Resources.Load(TEXTS_PATH + language, typeof(TextAsset)) as TextAsset;
            // A missing file caches an empty table, so that language is never loaded again and
            // falls back to EN.
            if (file != null) {
                foreach (string line in file.text.Split('\n')) {
                    int split = line.IndexOf('=');
                    // Later duplicate keys overwrite earlier ones, and the value keeps its leading
                    // spaces.
                    if (split > 0 && !line.StartsWith("#"))
                        texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
                }
            }
            msTexts[language] = texts;
        }
        return texts;
    }
}
