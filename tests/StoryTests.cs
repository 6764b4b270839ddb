using System.Collections.Generic;
using System.Linq;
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
        while (Object.FindObjectOfType<DialogueScreen>() != null) {
            texts.Add(Engine.Controls.Single(c => c.Owner == "TextBubbles" && c.Kind == "Label").Text);
            Engine.ClickControl("Go");
            Engine.Wait(1.5f);
        }
        return texts;
    }

    static string[] Texts(params string[] keys)
    {
        return keys.Select(LocalizationText.GetText).ToArray();
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J14_the_level_choosers_story_shows_its_pages_and_gives_the_chooser_back(bool close)
    {
        SharedPreferences.setProperty("MainMenuMode", "MainMenu");
        Engine.LoadScene("MainMenu");   // the level chooser opens story 1001 as its child the first time
        Engine.Wait(2);
        Assert.NotNull(Engine.Find("Stories/story_1001_1"));
        Assert.NotNull(Engine.Find("Characters/lara"));
        Assert.NotNull(Engine.Find("Characters/professor"));
        Assert.Null(Engine.Find("ChooseLevel/btn_exit"));

        if (close) {
            Engine.ClickControl("DialogueScreen/btn_close");
            Engine.Wait(1);
        }
        else
            Assert.Equal(Texts("story_1001_1_1", "story_1001_1_2", "story_1001_2_1", "story_1001_2_2"), WalkStory());

        Assert.Null(Object.FindObjectOfType<DialogueScreen>());
        Assert.Contains("historyComplete()1001", Engine.Log);
        Assert.Equal(close, Analytics.Events.Any(e => e.Name == "History_complete" && e.Parameters["story_index"] == "1001"));
        Assert.NotNull(Engine.Find("ChooseLevel/btn_exit"));
    }

    // the story after the fourth level (index 3) is not there: the story screen closes at once and the fifth level loads
    [Fact]
    public void A_missing_story_closes_the_story_screen_at_once()
    {
        SharedPreferences.setProperty("MainMenuMode", "MainMenu");
        SharedPreferences.setProperty("LevelIndexStory", "3");
        Engine.LoadScene("MainMenu");
        Engine.Wait(3);
        Assert.Contains("historyComplete()3", Engine.Log);
        Assert.Equal("Level_1_5", Application.loadedLevelName);
    }
}
