using System.Collections.Generic;
using System.Linq;
using Services;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// Issue 4: the story screen (J14) and the triangle puzzle (J15).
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

    [Fact]
    public void J14_the_first_play_shows_story_1000_and_then_the_episode_map()
    {
        Engine.LoadScene("MainMenu");
        Engine.Frame();
        Engine.ClickControl("MainMenu/btn_play");
        Engine.Wait(2);
        Assert.NotNull(Engine.Find("Stories/story_1000_1"));

        Assert.Equal(Texts("story_1000_1_1", "story_1000_1_2", "story_1000_2_1", "story_1000_2_2"), WalkStory());
        Assert.NotNull(GameObject.Find("ChooseEpisode"));
    }

    // what DialogueScreen.OnGUI does for a puzzle it holds (mPuzzle.Redraw(), a branch nothing reaches)
    class PuzzleScreen : MonoBehaviour
    {
        void OnGUI() { GetComponent<TrianglePuzzleBoard>().Redraw(); }
    }

    [Fact]
    public void J15_triangle_pieces_snap_where_they_fit_a_hint_costs_50_gold_and_read_finishes()
    {
        // the scene object: board, border and PazzleGameUI, the board's parent = that object
        GameObject puzzle = (GameObject)Object.Instantiate(Resources.Load("Core/prefabs/UI/TrianglePuzzle"));
        puzzle.AddComponent<PuzzleScreen>();
        Engine.Frames(2);
        TrianglePazzleItem[] pieces = puzzle.GetComponentsInChildren<TrianglePazzleItem>();
        float[,] pick = { { 320, 420 }, { 430, 520 }, { 530, 420 }, { 640, 520 } };     // in the parts zone
        float[,] home = { { 302, 150 }, { 372, 215 }, { 512, 150 }, { 582, 215 } };     // their places on the picture
        Assert.False(Engine.Find("Подсказка").Enabled);

        Engine.Drag(pick[0, 0], pick[0, 1], home[0, 0] + 115, home[0, 1] + 105);       // 10 px off: snaps to its place
        Assert.Equal(new Vector2(home[0, 0], home[0, 1]), pieces[0].currentRect.position);
        Engine.Drag(pick[1, 0], pick[1, 1], home[0, 0] + 70, home[0, 1] + 65);         // onto piece 0's cells: back
        Assert.True(pieces[1].currentRect.y > 400);

        StatisticManager.sharedInstance.increaseMoney(50);
        Engine.Frame();
        Engine.ClickControl("Подсказка");
        Assert.Equal(0, StatisticManager.sharedInstance.getMoney());
        Assert.Equal(2, pieces.Count(p => p.isFinalized));

        for (int i = 1; i < 4; i++)
            if (!pieces[i].isFinalized)
                Engine.Drag(pick[i, 0], pick[i, 1], home[i, 0] + pieces[i].currentRect.width / 2, home[i, 1] + pieces[i].currentRect.height / 2);
        Engine.Wait(1);
        Assert.True(puzzle.GetComponent<TrianglePuzzleBoard>().isGameComplete);
        Engine.ClickControl("Read");
        Engine.Frame();
        Assert.NotNull(Engine.Find("REWARD:"));
    }
}
