using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, empty PlayerPrefs and a fixed seed, and reads what the game
/// and the stand-ins log.
/// </summary>
public abstract class SceneTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.seed = 5;
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    protected static void Start(int level, bool tutorial = false)
    {
        Scene.Build(level, tutorial);
        Engine.Frame(1 / 60f);
    }

    protected static Cell Cell(int id)
    {
        return CellsController.Instance.GameCells[id];
    }

    protected static string Owner(Cell cell)
    {
        Player owner = GameController.Instance.getPlayerByGenome(cell.CellGenome);
        return owner != null ? owner.PlayerName : "neutral";
    }

    /// <summary>A finger down on the first cell, over each but the last, up on the last.</summary>
    protected static void Drag(params Cell[] cells)
    {
        Scene.Finger("down", cells[0].position.x, cells[0].position.y);
        for (int i = 0; i < cells.Length - 1; i++)
        {
            Scene.Finger("move", cells[i].position.x, cells[i].position.y);
        }
        Scene.Finger("up", cells[cells.Length - 1].position.x, cells[cells.Length - 1].position.y);
    }

    protected static void Tap(float x, float y)
    {
        Scene.Finger("down", x, y);
        Scene.Finger("up", x, y);
    }

    protected static void Tap(Cell cell)
    {
        Tap(cell.position.x, cell.position.y);
    }

    protected static void Call(string objectName, string method, object arg = null)
    {
        GameObject.Find(objectName).SendMessage(method, arg);
    }
}
