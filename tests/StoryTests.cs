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
}
