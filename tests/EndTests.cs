/*
 * Checks how a battle ends and what the achievement code makes of that end: DataMaps totals, win
 * streaks, achievement tiers and what the log reports. Some tests play a battle to its end, while
 * others set the DataMaps totals, call calculateAchievments directly through Calculate and then
 * look the result up with Acquired.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EndTests : SceneTest
{
    private static DataMaps Maps
    {
        get { return GameController.Instance.dataMaps; }
    }

    private static void Calculate(int win = 1, float timePlayed = 60)
    {
        // By default a win that meets none of the repeatable achievements.
        var stats = new GameStats { Win = win, TimePlayed = timePlayed, CellsLost = 1, TotalCells = 5 };
        Object.FindObjectOfType<AchievmentsController>().calculateAchievments(stats);
    }

    /// <summary>
    /// Finds an achievement by its AchievementIdIOS among those that acquiredAchievements holds.
    /// </summary>
    private static bool Acquired(string id)
    {
        return Object.FindObjectOfType<AchievmentsController>().acquiredAchievements.Exists(a => a.AchievementIdIOS == id);
    }

    [Fact]
    public void AWonBattleUpdatesTheTotalsAndReportsItsAchievements()
    {
        Start(1);
        Call("AndroidGame", "Authenticate");
        Call("FacebookGame", "fbLogin");
        Cell(1).VirionsCount = 100;
        // Runs at most 20 rounds and stops as soon as the game ends. Each round sends every cell
        // the player owns at the first cell still owned by AI 1.
        for (int i = 0; i < 20 && GameController.Instance.gameStarted; i++)
        {
            // A drag over every cell of the player's, let go on a cell of the AI's.
            Cell target = CellsController.Instance.GameCells.Values.FirstOrDefault(c => Owner(c) == "AI 1");
            if (target != null)
            {
                Drag(CellsController.Instance.getCellsByOwner(GameController.Instance.RealPlayer).Concat(new[] { target }).ToArray());
            }
            Scene.Wait(2);
        }

        Assert.False(GameController.Instance.gameStarted);
        Assert.Equal(1, GameController.Instance.RealPlayer.PlayerGameStats.Win);
        Assert.Equal(1, Maps.TotalWins);
        Assert.Equal(1, Maps.ProgressWins);
        // The stats as the battle ended; the player's cells replicate on.
        string text = log.ToString();
        // Reads the score, virions spawned and cells captured from the end-of-battle log line, so
        // the totals and the reported score can be checked against those numbers.
        Match end = Regex.Match(text, "Win 1, TotalWins 1, SCORE:(\\d+), Virions spawned: (\\d+),.* Cells Captured: (\\d+),");
        Assert.True(end.Success);
        Assert.Equal(end.Groups[2].Value, Maps.TotalVirions.ToString());
        Assert.Equal(end.Groups[3].Value, Maps.TotalCapturedCells.ToString());
        Assert.Contains("achievement PLAY_GAMES_ACHIEVEMENT_ID_11 +10 steps", text);
        Assert.Contains("score " + end.Groups[1].Value + " reported", text);
        Assert.Contains("FB Post LvlComplete:1", text);
    }

    [Fact]
    public void ALostBattleEndsTheWinsInARowAndReportsNothing()
    {
        Start(1);
        Call("AndroidGame", "Authenticate");
        // A streak of 2 is set before the loss so that its reset to 0 shows up.
        Maps.ProgressWins = 2;
        Cell(1).VirionsCount = 0;
        // With 0 virions, cell 1 falls to cell 7's genome, and the asserts expect this to end the
        // battle as a loss.
        Cell(1).CellGetAttacked(Cell(7).CellGenome, 1f);
        Scene.Wait(1);

        Assert.False(GameController.Instance.gameStarted);
        Assert.Equal(0, GameController.Instance.RealPlayer.PlayerGameStats.Win);
        Assert.Equal(0, Maps.ProgressWins);
        Assert.Equal(0, Maps.TotalWins);
        Assert.Contains("Win 0", log.ToString());
        Assert.DoesNotContain("Google Play: achievement", log.ToString());
        Assert.DoesNotContain("Google Play: score", log.ToString());
    }

    [Fact]
    public void AStepUnderOnePointRollsBackAndBuildsUpUntilItReports()
    {
        Start(1);
        Call("AndroidGame", "Authenticate");
        Maps.TotalWins = 4;
        Calculate();
        // At 4 total wins, no step of ID_15 is reported.
        Assert.DoesNotContain("PLAY_GAMES_ACHIEVEMENT_ID_15 +", log.ToString());

        Maps.TotalWins = 5;
        Calculate();
        // At 5 total wins, one step of ID_15 is reported.
        Assert.Contains("PLAY_GAMES_ACHIEVEMENT_ID_15 +1 steps", log.ToString());
    }

    [Fact]
    public void AReachedTierUnlocksOnceAndNeverAgain()
    {
        Start(1);
        Maps.TotalWins = 10;
        Calculate();
        Assert.True(Acquired("ac_win_10"));

        Maps.TotalWins = 11;
        Calculate();
        // After a second calculation at 11 wins, the acquired list no longer holds ac_win_10, so
        // the tier is listed only by the calculation that reaches it.
        Assert.False(Acquired("ac_win_10"));
    }

    [Fact]
    public void ThreeWinsInARowReportTheWinRowAndRestartTheCount()
    {
        Start(1);
        Maps.ProgressWins = 3;
        // A streak of 3 must list ac_winrow_loop and set the streak back to 0.
        Calculate();

        Assert.True(Acquired("ac_winrow_loop"));
        Assert.Equal(0, Maps.ProgressWins);
    }

    [Fact]
    public void OnlyAWonBattleCountsAsFast()
    {
        Start(1);
        // The same time of 20 counts as fast only with win set to 1, so a loss at 20 lists
        // nothing.
        Calculate(0, 20);
        Assert.False(Acquired("ac_winfast_loop"));

        Calculate(1, 20);
        Assert.True(Acquired("ac_winfast_loop"));
    }
}
