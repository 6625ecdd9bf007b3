/*
 * Plays one battle from start to end. Start loads the "levels" text resource as XML, creates the
 * human player and then the AI players, and hands them to CellsController, which gives out the
 * start cells in that order. Update checks every frame whether the battle is over; endGame clears
 * gameStarted, so the result is recorded only once. Lifetime totals are kept after every game, but
 * achievements, score reports and Facebook posts happen only after a win.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Runs one battle: reads the level, creates the players and their cells, launches attacks, and
/// when the battle is over records its result, the lifetime totals and the reports.
/// </summary>
public class GameController : Singleton<GameController>
{
    /// <summary>
    /// The id of the level to play, from levels.xml.
    /// </summary>
    public int level;

    /// <summary>
    /// When true, Start begins the tutorial at TAP_1, and a win posts the tutorial achievement
    /// instead of the level story.
    /// </summary>
    public bool TutorialMode;

    /// <summary>
    /// The step whose name callTutorialFSM sends as an event.
    /// </summary>
    public TutorialState tutorialState;

    /// <summary>
    /// The tutorial's FSM; callTutorialFSM sends it each step.
    /// </summary>
    public PlayMakerFSM tutorialFSM;

    public PlayMakerFSM ACManager;

    public DataMaps dataMaps = new DataMaps();

    /// <summary>
    /// Index 0 is neutral, then one colour per player.
    /// </summary>
    public Color[] cellColors =
    {
        new Color(0.6f, 0.6f, 0.6f), new Color(0.2f, 0.6f, 1f), new Color(1f, 0.3f, 0.3f),
        new Color(0.3f, 0.9f, 0.3f), new Color(1f, 0.8f, 0.2f), new Color(0.8f, 0.4f, 1f)
    };

    public Color[] virionColors =
    {
        new Color(0.8f, 0.8f, 0.8f), new Color(0.4f, 0.8f, 1f), new Color(1f, 0.5f, 0.5f),
        new Color(0.5f, 1f, 0.5f), new Color(1f, 0.9f, 0.4f), new Color(0.9f, 0.6f, 1f)
    };

    /// <summary>
    /// Update does nothing while this is false: before Start has finished, and after endGame.
    /// </summary>
    public bool gameStarted;

    public float TimeGameStart;

    public Player RealPlayer { get; private set; }

    private List<Player> players = new List<Player>();

    /// <summary>
    /// The player's cell count at the start, kept for the game statistics.
    /// </summary>
    private int cellsAtBeginning;

    protected GameController()
    {
    }

    private void Start()
    {
        TextAsset levelsData = (TextAsset) Resources.Load("levels", typeof(TextAsset));
        LevelsContainer container = (LevelsContainer) new XmlSerializer(typeof(LevelsContainer)).Deserialize(new StringReader(levelsData.text));
        // An id that isn't in the file gives null, and the loop below then throws.
        Level currentLevel = container.Levels.Find(l => l.id == level);

        // The human player always has colour 1 and PlayerId "0", because it is created first.
        RealPlayer = createPlayer("Player", 1);
        // The level's player count includes the human player. For example, players = 3 gives "AI
        // 1" with colour 2 and "AI 2" with colour 3.
        for (int i = 1; i < currentLevel.players; i++)
        {
            Player ai = createPlayer("AI " + i, i + 1);
            ai.PlayerGenome.Randomize(currentLevel.aidifficulty);
            // Randomize picks a random colour; each player keeps its own.
            ai.PlayerGenome.GenomeColor = i + 1;
            ai.setAsAI(currentLevel.aidifficulty);
        }

        // The players list is in creation order, so the human player gets the first start cell.
        CellsController.Instance.createCells(currentLevel, players);
        cellsAtBeginning = CellsController.Instance.getCellsByOwner(RealPlayer).Count;
        TimeGameStart = Time.time;
        gameStarted = true;

        if (TutorialMode)
        {
            tutorialState = TutorialState.TAP_1;
            callTutorialFSM();
        }
    }

    private Player createPlayer(string playerName, int color)
    {
        Player player = new GameObject(playerName).AddComponent<Player>();
        // The id is the player's index in the list, as a string.
        player.PlayerId = players.Count.ToString();
        player.PlayerName = playerName;
        player.PlayerGenome = new Genome();
        player.PlayerGenome.GenomeColor = color;
        players.Add(player);
        return player;
    }

    private void Update()
    {
        if (!gameStarted)
        {
            return;
        }
        // With no AI players this stays true, so a one-player level ends as a win on the first
        // Update.
        bool allAILost = true;
        foreach (Player player in players)
        {
            if (player != RealPlayer && !player.hasLost)
            {
                allAILost = false;
            }
        }
        if (RealPlayer.hasLost || allAILost)
        {
            // A loss wins out when the human player and every AI player have lost in the same
            // frame.
            endGame(RealPlayer.hasLost ? 0 : 1);
        }
    }

    private void endGame(int win)
    {
        gameStarted = false;
        GameStats stats = RealPlayer.PlayerGameStats;
        stats.Win = win;
        stats.TimePlayed = Time.time - TimeGameStart;
        stats.CellsAtBeginning = cellsAtBeginning;
        stats.CellsAtEnd = CellsController.Instance.getCellsByOwner(RealPlayer).Count;
        stats.TotalCells = CellsController.Instance.GameCells.Count;

        // Virion and capture totals grow after losses as well as wins.
        dataMaps.TotalVirions += stats.VirionsSpawned;
        dataMaps.TotalCapturedCells += stats.CellsCaptured;
        if (win == 1)
        {
            dataMaps.TotalWins++;
            dataMaps.ProgressWins++;
        }
        else
        {
            dataMaps.ProgressWins = 0;
        }
        Debug.Log("Win " + win + ", TotalWins " + dataMaps.TotalWins + ", " + stats);
        if (win == 0)
        {
            // After a loss nothing is reported to achievements, scores or Facebook.
            return;
        }

        AchievmentsController achievments = FindObjectOfType<AchievmentsController>();
        achievments.calculateAchievments(stats);
        AndroidGame.Instance.reportScore(stats.Score);
        FacebookGame.Instance.postScore(stats.Score);
        if (TutorialMode)
        {
            achievments.postTutorialAch();
        }
        else
        {
            FacebookGame.Instance.postLevelStorie(level);
        }
    }

    public Player getPlayerByGenome(Genome genome)
    {
        foreach (Player player in players)
        {
            if (player.PlayerGenome.Equals(genome))
            {
                return player;
            }
        }
        // Null when no player's genome equals the given one, as for neutral cells.
        return null;
    }

    public void callTutorialFSM()
    {
        // The event name is the enum member's name, for example "TAP_1".
        tutorialFSM.Fsm.Event(tutorialState.ToString());
    }

    /// <summary>
    /// Half of from's virions, rounded down, leave it for to, each from a random point of from.
    /// </summary>
    public void startAttack(Cell from, Cell to)
    {
        if (from == to)
        {
            return;
        }
        // A cell with 7 virions sends 3. A cell with 1 sends none, but the spawn loop still runs
        // zero times without error.
        int count = Mathf.FloorToInt(from.VirionsCount / 2);
        // The virions are taken off the source cell before any are spawned.
        from.detachVirions(count);
        for (int i = 0; i < count; i++)
        {
            Transform virionTransform = PoolManager.Pools["GUIPool"].Spawn("Virion", from.randVec(), Quaternion.identity);
            Virion virion = virionTransform.GetComponent<Virion>();
            virion.CarryingGenome = from.CellGenome;
            virion.ParentCell = from;
            virion.TargetCell = to;
            virion.init();
            // Counts the owner's virions that are in flight.
            getPlayerByGenome(from.CellGenome).virionsOnScene++;
        }
    }
}
