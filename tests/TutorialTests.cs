/*
 * Walks the level 0 tutorial through taps and drags. It checks the tutorial state after each step,
 * the notification markers, the win, and the states and achievement logged.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class TutorialTests : SceneTest
{
    /// <summary>
    /// Lets the steps name cells by id, turning each id into its cell through Cell.
    /// </summary>
    private static void Drag(params int[] cells)
    {
        SceneTest.Drag(cells.Select(Cell).ToArray());
    }

    [Fact]
    public void TouchesWalkTheStepsToTheTutorialsAchievement()
    {
        Start(0, true);
        Call("AndroidGame", "Authenticate");
        GameController game = GameController.Instance;
        Assert.Equal(TutorialState.TAP_1, game.tutorialState);
        Assert.True(Cell(2).notificationHud);

        // A tap on the marked cell 2 keeps the state at TAP_1 but moves the marker to cell 3.
        Tap(Cell(2));
        Assert.Equal(TutorialState.TAP_1, game.tutorialState);
        Assert.False(Cell(2).notificationHud);
        Assert.True(Cell(3).notificationHud);

        Tap(Cell(1));
        Assert.Equal(TutorialState.DESELECT_2, game.tutorialState);
        Tap(200, 460);
        Assert.Equal(TutorialState.ATTACK_NEUTRAL_3, game.tutorialState);
        Tap(Cell(1));
        Tap(Cell(2));
        Scene.Wait(6);
        Assert.Equal(TutorialState.SELECT_2_CELLS_4, game.tutorialState);
        Tap(Cell(1));
        Tap(Cell(2));
        Tap(Cell(3));
        Scene.Wait(6);
        Assert.Equal(TutorialState.SELECTDRAG_3_CELLS_6, game.tutorialState);
        Drag(1, 2, 3, 4);
        Scene.Wait(8);
        Assert.Equal(TutorialState.ATTACK_ENEMY_8, game.tutorialState);
        Drag(1, 2, 3, 4, 6);
        Scene.Wait(15);

        Assert.Equal(1, game.RealPlayer.PlayerGameStats.Win);
        string text = log.ToString();
        // The states logged by the Tutorial FSM must match, in order, the steps walked above.
        Assert.Equal("TAP_1 DESELECT_2 ATTACK_NEUTRAL_3 SELECT_2_CELLS_4 SELECTDRAG_3_CELLS_6 ATTACK_ENEMY_8",
            string.Join(" ", Regex.Matches(text, "FSM Tutorial: (\\S+)").Select(m => m.Groups[1].Value)));
        Assert.Contains("achievement PLAY_GAMES_ACHIEVEMENT_ID_25 unlocked", text);
    }
}
