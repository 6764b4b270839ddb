using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using Services;
using UnityEngine;
using UnityEngine.StandIn;

// The start: does Unity's part (scenes, frames, input) and runs the game from the "Intro" scene, then
// takes commands from standard input, one a line (see Usage). Progress is kept in PlayerPrefs in the
// user's data folder, where facebook.json, if the user writes one, gives the device a Facebook account.
public static class Program
{
    const string Usage = "commands: frames N | wait SECONDS | click X Y | drag X1 Y1 X2 Y2 [STEPS] | show | objects | quit";

    public static int Main(string[] args)
    {
        string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "TempleTreasure");
        Directory.CreateDirectory(folder);
        Engine.PrefsFile = Path.Combine(folder, "prefs.json");
        Engine.EchoLog = true;
        Engine.SceneLoaded += name => Console.WriteLine("== scene " + name);
        Engine.Reset();
        Debug.isDebugBuild = args.Contains("--development");   // Unity's development build
        string facebook = Path.Combine(folder, "facebook.json");
        if (File.Exists(facebook))
            FacebookAccount(File.ReadAllText(facebook));
        Scenes.Register();
        Console.WriteLine(Usage);
        Engine.LoadScene("Intro");

        string line;
        while ((line = Console.ReadLine()) != null) {
            try {
                if (!Run(line.Trim()))
                    break;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
                Console.WriteLine("? " + Usage);
            }
            catch (Exception e) {
                Console.WriteLine("! " + e);
            }
        }
        PlayerPrefs.Save();   // as Unity writes PlayerPrefs when the application quits
        return 0;
    }

    // the device's Facebook account, its friends and the app requests waiting for it (facebook.json):
    // {"id": "1", "name": "Me", "friends": [{"id": "2", "name": "Ann"}], "requests": [{"from": "2", "data": "NEED_IDOL"}]}
    public static void FacebookAccount(string json)
    {
        JsonElement account = JsonDocument.Parse(json).RootElement;
        Facebook.SetAccount(account.GetProperty("id").GetString(), account.GetProperty("name").GetString());
        foreach (JsonElement friend in account.GetProperty("friends").EnumerateArray())
            Facebook.AddFriend(friend.GetProperty("id").GetString(), friend.GetProperty("name").GetString());
        foreach (JsonElement request in account.GetProperty("requests").EnumerateArray())
            Facebook.AddRequest(request.GetProperty("from").GetString(), request.GetProperty("data").GetString());
    }

    // false on quit
    static bool Run(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        switch (words[0]) {
            case "frames": Engine.Frames(int.Parse(words[1], CultureInfo.InvariantCulture)); break;
            case "wait": Engine.Wait(Number(words[1])); break;
            case "click": Engine.Click(Number(words[1]), Number(words[2])); break;
            case "drag":
                int steps = words.Length > 5 ? int.Parse(words[5], CultureInfo.InvariantCulture) : 10;
                Engine.Drag(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]), steps);
                break;
            case "show": Show(); break;
            case "objects": Objects(); break;
            case "quit": return false;
            default: Console.WriteLine("? " + Usage); break;
        }
        return true;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    // the controls drawn in the last frame
    static void Show()
    {
        foreach (GuiControl c in Engine.Controls) {
            string what = c.Text != null && c.Text.Length > 0 ? "\"" + c.Text.Replace("\n", "\\n") + "\"" : "";
            if (c.Texture != null && c.Texture.Length > 0)
                what += " [" + c.Texture + "]";
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0},{2:0} {3:0}x{4:0}) {5}{6}  <{7}>",
                c.Kind, c.Rect.x, c.Rect.y, c.Rect.width, c.Rect.height, what, c.Enabled ? "" : " (disabled)", c.Owner));
        }
    }

    // active objects, their components and where they are on the screen
    static void Objects()
    {
        Camera camera = Camera.main;
        foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy)) {
            string components = string.Join(", ", go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
            Vector3 p = go.transform.position;
            Vector3 s = camera != null ? camera.WorldToScreenPoint(p) : p;
            string position = camera != null
                ? string.Format(CultureInfo.InvariantCulture, "screen ({0:0},{1:0})", s.x, Screen.height - s.y)
                : string.Format(CultureInfo.InvariantCulture, "world ({0:0.##},{1:0.##},{2:0.##})", p.x, p.y, p.z);
            Console.WriteLine(go.name + " [" + components + "] " + position);
        }
    }
}
