using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Creates the level's cells from the GUIPool and answers which cell is where and whose.
/// </summary>
public class CellsController : Singleton<CellsController>
{
    public Dictionary<int, Cell> GameCells = new Dictionary<int, Cell>();

    /// <summary>
    /// The neutral genome, colour 0. A cell that holds it doesn't replicate.
    /// </summary>
    public Genome genericGenome;

    public AudioSource virionSound;

    protected CellsController()
    {
    }

    private void Awake()
    {
        genericGenome = new Genome();
        genericGenome.GenomeColor = 0;
    }

    /// <summary>
    /// Each cell is set up while inactive, so its OnEnable sees it whole. Start cells go to the
    /// players in order; the other cells are neutral.
    /// </summary>
    public void createCells(Level level, List<Player> players)
    {
        int nextPlayer = 0;
        foreach (CellConfig config in level.Cells)
        {
            Transform cellTransform = PoolManager.Pools["GUIPool"].Spawn("Cell", new Vector3(config.PosX, config.PosY, 0), Quaternion.identity);
            Transform vCount = PoolManager.Pools["GUIPool"].Spawn("VCount", cellTransform.position, Quaternion.identity);
            cellTransform.gameObject.SetActive(false);

            Cell cell = cellTransform.GetComponent<Cell>();
            cellTransform.localScale = new Vector3(config.Scale, config.Scale, config.Scale);
            cell.updateScale();
            cell.CellId = config.id;
            cell.CellType = config.CellType;
            cell.maxVirions = config.MaxVirions;
            cell.isStart = config.IsStart;
            cell.VCount = vCount.gameObject;
            if (config.IsStart && nextPlayer < players.Count)
            {
                cell.CellGenome = players[nextPlayer++].PlayerGenome;
            }
            else
            {
                cell.CellGenome = genericGenome;
            }
            cell.VirionsCount = config.VirionsCount;
            GameCells.Add(cell.CellId, cell);

            cellTransform.gameObject.SetActive(true);
        }
    }

    public Cell getCell(int id)
    {
        return GameCells[id];
    }

    public Vector3 getCellPos(int id)
    {
        return GameCells[id].position;
    }

    public List<Cell> getCellsByOwner(Player player)
    {
        List<Cell> cells = new List<Cell>();
        foreach (Cell cell in GameCells.Values)
        {
            if (cell.CellGenome.Equals(player.PlayerGenome))
            {
                cells.Add(cell);
            }
        }
        return cells;
    }

    public List<Cell> getCellsNotWith(Player player)
    {
        List<Cell> cells = new List<Cell>();
        foreach (Cell cell in GameCells.Values)
        {
            if (!cell.CellGenome.Equals(player.PlayerGenome))
            {
                cells.Add(cell);
            }
        }
        return cells;
    }
}
