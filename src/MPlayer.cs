using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class MPlayer : MonoBehaviour
{

    public int PlayerId { get; set; }

    public string PlayerName { get; set; }

    public string PlayerPlatform { get; set; }

    public Genome PlayerGenome { get; set; }

    public GameStats PlayerGameStats { get; set; }

    public bool hasLost { get; set; }

    public int virionsOnScene { get; set; }

    void Awake()
    {
        virionsOnScene = 0;


        hasLost = false;
        PlayerGameStats = new GameStats();

        PlayerGameStats.Win = 0;

    }

    //for start setting
    void Start()
    {

    }

    void Update()
    {
    }


    public bool Equals(MPlayer player)
    {
        // PlayerName must be non-null. Both name and id must match.
        return PlayerName.Equals(player.PlayerName) && PlayerId.Equals(player.PlayerId);
    }


    public void enableAI()
    {
        // The repeat rate is drawn once, so each AI keeps one interval of 1.8–3.5 s after a 6.5 s
        // delay.
        InvokeRepeating("attackThread", 6.5f, UnityEngine.Random.Range(1.8f, 3.5f));
    }

    //The AI logic thread.
    void attackThread()
    {
        if (!PhotonSingleton<MGameController>.Instance.gameStarted || hasLost) return;
        List<MCell> myCells = PhotonSingleton<MCellsController>.Instance.getCellsByOwner(this);
        List<MCell> enemyCells = PhotonSingleton<MCellsController>.Instance.getCellsNotWith(this);
        List<MCell> attackCells = new List<MCell>();
        List<MCell> startCells = new List<MCell>();
        float speed = (150 + 200 * PlayerGenome.Speed) / 2; //CellSpeedBase + CellSpeedDiff * cellSpeed
        if (enemyCells.Count <= 0) return; //If there are no enemies, we do not attack.
        if (myCells.Count <= 0) return; //If we have no cells, we give up.

        myCells = myCells.OrderByDescending(p => p.VirionsCount).ToList(); //We sort cells with us in descending order virions.
        enemyCells = enemyCells.OrderBy(p => p.VirionsCount).ToList(); //We sort the enemy cells in ascending number of virions.
        float virionsPower = 0; //Virion-attackers power.
        float attackCoef = UnityEngine.Random.Range(0.4f, 0.7f); //Concentrate the attack on the percentage.

        var startCell = myCells[UnityEngine.Random.Range(0, myCells.Count)]; //Attack-cell is not necessarily the strongest.
        startCells.Add(startCell);
        // This re-sorts myCells by distance from startCell, so helpers are taken nearest first and
        // the virion order is lost.
        SortTargetsByDistance(startCell, myCells);
        virionsPower = startCell.VirionsCount * attackCoef;


        foreach (var enemyCell in enemyCells)
        {
            var distance = Vector2.Distance(startCell.transform.position, enemyCell.transform.position); //Remoteness
            var time = distance / speed; //Time to fly.
            // Keeps only enemies reachable in under 2.5 s. At Speed 0.5 the speed is (150 + 100) /
            // 2 = 125, so the range is 312.5 units.
            if (1 > time / 2.5f)
            { // flight Time to retreat.
                attackCells.Add(enemyCell);
            }
        }

        if (attackCells.Count == 0)
        {
            // With nothing in range, any enemy may be chosen, since the int Range upper bound is
            // exclusive.
            attackCells.Add(enemyCells[UnityEngine.Random.Range(0, enemyCells.Count)]);
        }

        attackCells = attackCells.OrderBy(p => p.VirionsCount).ToList(); //Sort the targets from the weakest.
        // Candidates are sorted weakest first. Picking from index 0 up to Count/2 exclusive means
        // 3 candidates give only index 0, and 4 give 0 or 1.
        var attackCell = attackCells[0]; //Most stupid opponent.
        if (attackCells.Count > 1)
        {
            attackCell = attackCells[UnityEngine.Random.Range(0, attackCells.Count / 2)];
        }


        if (attackCell.VirionsCount > virionsPower)
        {
            foreach (var myCell in myCells)
            {
                // Helpers join while the target outweighs the estimate, up to 3 start cells in
                // all.
                if (startCells.Count <= 2 && attackCell.VirionsCount > virionsPower && !startCells.Contains(myCell))
                {
                    virionsPower += myCell.VirionsCount * attackCoef;
                    startCells.Add(myCell);
                }

            }
        }

        // Attacks launch only when the estimated power strictly exceeds the target's count.
        if (virionsPower > attackCell.VirionsCount)
        {
            foreach (var fromCell in startCells)
            {
                PhotonSingleton<MGameController>.Instance.startAttack(fromCell.CellId, attackCell.CellId);
            }
        }

        startCells.Clear();
    }

    //Sorting enemy cells by distance to our cell.
    void SortTargetsByDistance(MCell cell, List<MCell> cells)
    {
        cells.Sort((unit1, unit2) => (cell.transform.position - unit1.transform.position).sqrMagnitude.CompareTo
                                            ((cell.transform.position - unit2.transform.position).sqrMagnitude));
    }

    public void setRandomPlatform()
    {
        // The int Range gives 1..99, so "android" gets 50 of 99 values.
        int ran = UnityEngine.Random.Range(1, 100);

        if (ran <= 50)
            PlayerPlatform = "android";
        else
            PlayerPlatform = "ios";
    }

}
