using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Services;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Issue 4: the story screen (J14).
public class StoryTests : GameTest
{
    // the texts the bubbles show, Next after each, until the story screen is gone
    static List<string> WalkStory()
    {
        var texts = new List<string>();
        // The loop runs until no DialogueScreen is left, and the text is read before each Go.
        // Single requires exactly one label owned by TextBubbles on every page.
        while (Object.FindObjectOfType<DialogueScreen>() != null) {
            texts.Add(Engine.Controls.Single(c => c.Owner == "TextBubbles" && c.Kind == "Label").Text);
            Engine.ClickControl("Go");
            // Each wait of 1.5 s is longer than a bubble's fade of about a second (see the fade
            // test below).
            Engine.Wait(1.5f);
        }
        return texts;
    }

    static string[] Texts(params string[] keys)
    {
        // The keys go through LocalizationText, so the expected texts follow the current language.
        return keys.Select(LocalizationText.GetText).ToArray();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J14_the_level_choosers_story_shows_its_pages_and_gives_the_chooser_back(bool close)
    {
        // The mode is set before the scene loads.
        SharedPreferences.setProperty("MainMenuMode", "MainMenu");
        Engine.LoadScene("MainMenu");   // the level chooser opens story 1001 as its child the first time
        Engine.Wait(2);
        Assert.NotNull(Engine.Find("Stories/story_1001_1"));
        Assert.NotNull(Engine.Find("Characters/lara"));
        Assert.NotNull(Engine.Find("Characters/professor"));
        // The chooser's exit button is hidden while the story shows, and it comes back once the
        // story is gone.
        Assert.Null(Engine.Find("ChooseLevel/btn_exit"));

        if (close) {
            Engine.ClickControl("DialogueScreen/btn_close");
            Engine.Wait(1);
        }
        else
            Assert.Equal(Texts("story_1001_1_1", "story_1001_1_2", "story_1001_2_1", "story_1001_2_2"), WalkStory());

        Assert.Null(Object.FindObjectOfType<DialogueScreen>());
        Assert.Contains("historyComplete()1001", Engine.Log);
        // The "historyComplete()" log comes in both cases, but the analytics event comes only when
        // the pages are walked to the end, not when the story is closed.
        Assert.Equal(close, Analytics.Events.Any(e => e.Name == "History_complete" && e.Parameters["story_index"] == "1001"));
        Assert.NotNull(Engine.Find("ChooseLevel/btn_exit"));
    }

    // the story after the fourth level (index 3) is not there: the story screen closes at once and the fifth level loads
    [Fact]
    public void A_missing_story_closes_the_story_screen_at_once()
    {
        SharedPreferences.setProperty("MainMenuMode", "MainMenu");
        // Index 3 is the fourth level, so the level that loads next is Level_1_5.
        SharedPreferences.setProperty("LevelIndexStory", "3");
        Engine.LoadScene("MainMenu");
        Engine.Wait(3);
        Assert.Contains("historyComplete()3", Engine.Log);
        Assert.Equal("Level_1_5", Application.loadedLevelName);
    }

    // a bubble part in one colour, as wide as the bubble
    static Texture2D Part(int height, Color color)
    {
        var part = new Texture2D(300, height);
        part.SetPixels(0, 0, 300, height, Enumerable.Repeat(color, 300 * height).ToArray());
        return part;
    }

    // a bubble tall enough for middle parts, built of a top (r), middle parts (g) and a triangle (b): its rows bottom up as
    // runs of one part, "b60" for 60 rows of the triangle; the triangle is at the bottom of a story bubble, at the top of a level bubble
    [Theory]
    [InlineData("Core/prefabs/UI/TextBubble", "b60 g73 r100")]
    [InlineData("Core/prefabs/UI/LevelBubble", "r100 g73 b60")]
    public void A_tall_bubble_shows_its_top_and_triangle_whole_with_the_middle_parts_between(string prefab, string rows)
    {
        TextBubbles bubble = LoadingPrefabsUtil.createGameObjectFromPrefab(prefab).GetComponent<TextBubbles>();
        bubble.topTexture = Part(100, new Color(1, 0, 0));
        bubble.centerTexture = Part(30, new Color(0, 1, 0));
        bubble.bottomLeftTexture = bubble.bottomRightTexture = Part(60, new Color(0, 0, 1));
        bubble.initWithInfo("story_1001_1_1", new Rect(300, 100, 200, 600));
        var texture = (Texture2D)typeof(TextBubbles).GetField("mBubbleTexture", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(bubble);
        // In Unity, GetPixel's y = 0 is the bottom row, so the column reads bottom up.
        string column = string.Concat(Enumerable.Range(0, texture.height).Select(y => texture.GetPixel(0, y))
            .Select(c => c.r == 1 ? 'r' : c.g == 1 ? 'g' : c.b == 1 ? 'b' : '.'));
        // "(.)\1*" matches runs of one letter, so "bbb…" of 60 rows becomes "b60". The 73 middle
        // rows are not a whole number of 30-row parts (2 × 30 + 13).
        Assert.Equal(rows, string.Join(" ", Regex.Matches(column, @"(.)\1*").Select(m => m.Value[0] + "" + m.Length)));
    }

    // the parent of a bubble hears when its fade has ended
    class BubbleParent : MonoBehaviour
    {
        /// <summary>
        /// The value stays -1 until the fade ends, so a fade that never ends gives a negative time
        /// and fails the range check.
        /// </summary>
        public float fadeEnded = -1;
        /// <summary>
        /// Time.realtimeSinceStartup doesn't follow Time.timeScale, so the measured fade is real
        /// time.
        /// </summary>
        void finishBubbleDisplay() { fadeEnded = Time.realtimeSinceStartup; }
    }

    // a bubble's fade in lasts about a second before it tells its parent
    [Fact]
    public void A_bubble_fades_in_over_about_a_second()
    {
        TextBubbles bubble = LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/TextBubble").GetComponent<TextBubbles>();
        BubbleParent parent = new GameObject("Parent").AddComponent<BubbleParent>();
        bubble.parent = parent.gameObject;
        bubble.initWithInfo("story_1001_1_1", new Rect(300, 100, 200, 600));
        bubble.fadeIn();
        float start = Time.realtimeSinceStartup;
        Engine.Wait(2);
        Assert.InRange(parent.fadeEnded - start, 0.9f, 1f);
    }

    // a character sliding in from the left (Lara: 280 wide, right edge at 320) is halfway after half a second and in place after one
    [Fact]
    public void A_character_slides_in_over_a_second()
    {
        AnimatedCharacter lara = LoadingPrefabsUtil.createGameObjectFromPrefab("Core/prefabs/UI/Characters/Lara").GetComponent<AnimatedCharacter>();
        lara.parent = new GameObject("Parent");
        Engine.Frames(1);
        lara.startAnimation();
        Engine.Wait(0.5f);
        // Halfway means half of Lara's 280 width, so her right edge is at 320 - 140 = 180; the
        // check allows 1 decimal place.
        Assert.Equal(320 - 140, Engine.Find("Characters/lara").Rect.xMax, 1);
        Engine.Wait(0.5f);
        Assert.Equal(320, Engine.Find("Characters/lara").Rect.xMax);
    }
}
