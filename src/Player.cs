using Facebook;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class Player : MonoBehaviour
{

    public string PlayerId { get; set; }

    public string PlayerName { get; set; }

    public Genome PlayerGenome { get; set; }

    public GameStats PlayerGameStats { get; set; }

    public bool hasLost;

    private float difficulty;
    private float difficultyWaitTime;
    public int virionsOnScene;

    private int maxCells = 17;

    void Awake()
    {
        PlayerGameStats = new GameStats();
        // A player counts as winning until Update finds no cells and no virions in flight.
        PlayerGameStats.Win = 1;
    }

    //for start setting
    void Start()
    {

    }

    void Update()
    {
        // Virions in flight can still capture cells, so the player loses only when both counts
        // reach zero.
        if (Singleton<GameController>.Instance.gameStarted && !hasLost && Singleton<CellsController>.Instance.getCellsByOwner(this).Count == 0 && virionsOnScene == 0)
        {
            hasLost = true;
            PlayerGameStats.Win = 0;
            PlayerGameStats.TimePlayed = Time.time - Singleton<GameController>.Instance.TimeGameStart;
        }
    }

    public void setAsAI(float diff)
    {
        difficulty = diff;
        // At diff 1 both bounds are 0.5 s. At diff 0 the min is 3.5 s and the max 5 s. The attack
        // interval is drawn once; defence runs every min seconds.
        float min = 0.5f + 3.0f * (1 - difficulty); //Take off the difficulty from minimum attack time.
        float max = 0.5f + 4.5f * (1 - difficulty); //Take off the difficulty from maximum attack time.
        difficultyWaitTime = UnityEngine.Random.Range(min, max); //Set a random time between the range.
        InvokeRepeating("attackThread", 1, difficultyWaitTime);
        InvokeRepeating("defenceThread", 2, min);
    }


    //The AI logic thread.
    void attackThread()
    {
        if (!Singleton<GameController>.Instance.gameStarted || hasLost) return;
        List<Cell> myCells = Singleton<CellsController>.Instance.getCellsByOwner(this);
        List<Cell> enemyCells = Singleton<CellsController>.Instance.getCellsNotWith(this);
        List<Cell> attackCells = new List<Cell>();
        List<Cell> startCells = new List<Cell>();
        float speed = (150 + 200 * PlayerGenome.Speed) / 2; //CellSpeedBase + CellSpeedDiff * cellSpeed
        if (enemyCells.Count <= 0) return; //If there are no enemies, we do not attack.
        if (myCells.Count <= 0) return; //If we have no cells, we give up.

        myCells = myCells.OrderByDescending(p => p.VirionsCount).ToList(); //We sort cells with us in descending order virions.
        enemyCells = enemyCells.OrderBy(p => p.VirionsCount).ToList(); //We sort the enemy cells in ascending number of virions.
        float virionsPower = 0; //Virion-attackers power.
        float attackCoef = UnityEngine.Random.Range(0.4f, 0.7f); //Concentrate the attack on the percentage.

        var startCell = myCells[UnityEngine.Random.Range(0, myCells.Count)]; //Attack-cell is not necessarily the strongest.
        startCells.Add(startCell);
        SortTargetsByDistance(startCell, myCells);
        virionsPower = startCell.VirionsCount * attackCoef;


        foreach (var enemyCell in enemyCells)
        {
            var distance = Vector2.Distance(startCell.transform.position, enemyCell.transform.position); //Remoteness
            var time = distance / speed; //Time to fly.
            // The reach grows with the wait: flight time must be under 2.5 × difficultyWaitTime. A
            // 2 s wait at speed 125 allows 625 units.
            if (difficultyWaitTime > time / 2.5f)
            { // flight Time to retreat.
                attackCells.Add(enemyCell);
            }
        }

        // Unlike online AI, no random fallback target is picked.
        if (attackCells.Count == 0) return; // In case there is no target - do not change anything.

        attackCells = attackCells.OrderBy(p => p.VirionsCount).ToList(); //Sort the targets from the weakest.
        var attackCell = attackCells[0]; //Most stupid opponent.
        if (attackCells.Count > 1)
        {
            attackCell = attackCells[UnityEngine.Random.Range(0, attackCells.Count / 2)];
        }


        if (attackCell.VirionsCount > virionsPower)
        {
            foreach (var myCell in myCells)
            {
                // count <= maxCells allows up to 18 start cells.
                if (startCells.Count <= maxCells && attackCell.VirionsCount > virionsPower && !startCells.Contains(myCell))
                {
                    virionsPower += myCell.VirionsCount * attackCoef;
                    startCells.Add(myCell);
                }

            }
        }

        if (virionsPower > attackCell.VirionsCount)
        {
            foreach (var fromCell in startCells)
            {
                Singleton<GameController>.Instance.startAttack(fromCell, attackCell);
            }
        }

        startCells.Clear();
    }

    //The logic of defense streams.
    void defenceThread()
    {
        if (!Singleton<GameController>.Instance.gameStarted || hasLost) return;
        List<Cell> myCells = Singleton<CellsController>.Instance.getCellsByOwner(this);
        if (myCells.Count <= 0) return;

        myCells = myCells.OrderByDescending(p => p.VirionsCount).ToList(); //We sort cells with us in descending order virions.

        var strongCell = myCells[0];
        // The strongest cell must hold at least 2/3 of its cap and the weakest at most 1/2.7. With
        // a cap of 100 that is ≥ 66.7 and ≤ 37.0. A single cell can't pass both, so it never
        // reinforces itself.
        if (strongCell.VirionsCount < strongCell.maxVirions / 1.5) return;

        myCells = myCells.OrderBy(p => p.VirionsCount).ToList(); //We sort the cells we have in increasing order of number of virions.

        var weakCell = myCells[0];
        if (weakCell.VirionsCount > weakCell.maxVirions / 2.7f) return;

        Singleton<GameController>.Instance.startAttack(strongCell, weakCell);
    }

    public bool Equals(Player player)
    {
        // Only names are compared, unlike MPlayer, which also checks the id.
        return PlayerName.Equals(player.PlayerName);
    }

    //Sorting enemy cells by distance to our cell.
    void SortTargetsByDistance(Cell cell, List<Cell> cells)
    {
        cells.Sort((unit1, unit2) => (cell.transform.position - unit1.transform.position).sqrMagnitude.CompareTo
                                            ((cell.transform.position - unit2.transform.position).sqrMagnitude));

    }



}
