/*
 * Plays level scenes through taps and direct game calls, then checks cell owners, genomes, virion
 * counts and the log. Each test builds a level with Start, acts through the SceneTest helpers,
 * lets the scene run with Scene.Wait and reads state back through Owner and Cell.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : SceneTest
{
    [Fact]
    public void PlayersTypedAttackCapturesANeutralCell()
    {
        Start(1);
        Assert.Equal("neutral", Owner(Cell(2)));

        Tap(Cell(1));
        Tap(Cell(2));
        Scene.Wait(5);

        Assert.Equal("Player", Owner(Cell(2)));
        // The cell's count is read from the TextMesh under its VCount object, so the later check
        // sees the number shown on screen grow.
        var label = (TextMesh) Cell(2).VCount.transform.GetComponentInChildren(typeof(TextMesh));
        int shown = int.Parse(label.text);
        Scene.Wait(3);
        Assert.True(int.Parse(label.text) > shown);
        Assert.DoesNotContain("ERROR", log.ToString());
    }

    [Fact]
    public void ATapOnEmptyGroundOnlyClearsTheSelection()
    {
        Start(1);
        Tap(Cell(1));
        // A tap away from any cell drops the selection, so the next tap on cell 2 sends nothing
        // and cell 2 stays neutral.
        Tap(300, 470);
        Tap(Cell(2));
        Scene.Wait(1);

        Assert.Equal(0, GameController.Instance.RealPlayer.virionsOnScene);
        Assert.Equal("neutral", Owner(Cell(2)));
    }

    [Fact]
    public void ATapAgainOnTheSelectedCellLeavesNoLineAfterTheAttack()
    {
        Start(1);
        Tap(Cell(1));
        Tap(Cell(1));
        Tap(Cell(2));
        Scene.Wait(1);

        Assert.Null(GameObject.Find("HUD_Line"));
    }

    [Fact]
    public void AnAIPlayerLeftToRunCapturesACell()
    {
        Start(1);
        Scene.Wait(40);

        Assert.Contains(CellsController.Instance.GameCells.Values, c => c.CellId != 7 && Owner(c) == "AI 1");
    }

    [Fact]
    public void StartCellsGoToThePlayersInOrderEachInItsOwnColour()
    {
        Start(2);

        Assert.Equal(new[] { "Player", "AI 1", "AI 2", "neutral", "neutral", "neutral", "neutral" },
            Enumerable.Range(1, 7).Select(id => Owner(Cell(id))));
        // The neutral cell 4 keeps colour 0, while the start cells take colours 1 to 3 in player
        // order.
        Assert.Equal(new[] { 1, 2, 3, 0 }, new[] { 1, 2, 3, 4 }.Select(id => Cell(id).CellGenome.GenomeColor));
    }

    [Fact]
    public void AnAttackSendsHalfTheVirionsRoundedDownAndNoneToItself()
    {
        Start(1);
        Cell(1).VirionsCount = 41;

        GameController.Instance.startAttack(Cell(1), Cell(1));
        Assert.Equal(41, Cell(1).VirionsCount);

        // With 41 virions, integer division sends 41 / 2 = 20 and leaves 21, and those 20 count as
        // the player's virions on the scene.
        GameController.Instance.startAttack(Cell(1), Cell(2));
        Assert.Equal(21, Cell(1).VirionsCount);
        Assert.Equal(20, GameController.Instance.RealPlayer.virionsOnScene);
    }

    [Fact]
    public void AnExactTieLeavesTheCellNeutralAndNotReplicating()
    {
        Start(1);
        Cell(1).VirionsCount = 1;

        // One defender against an attack of 1 is an exact tie, so the cell must end with the
        // generic genome and still hold 0 virions after the wait.
        Cell(1).CellGetAttacked(Cell(7).CellGenome, 1f);
        Scene.Wait(3);

        Assert.True(Cell(1).CellGenome.Equals(CellsController.Instance.genericGenome));
        Assert.Equal(0, Cell(1).VirionsCount);
        Assert.DoesNotContain("ERROR", log.ToString());
    }
}
