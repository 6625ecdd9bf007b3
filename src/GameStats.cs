using UnityEngine;

public class GameStats
{
    public int VirionsSpawned { get; set; }
    public int VirionsKilled { get; set; }
    public int CellsCaptured { get; set; }
    public int CellsLost { get; set; }
    public int CellsAtBeginning { get; set; }
    public int CellsAtEnd { get; set; }
    public int TotalCells { get; set; }
    public int TotalGenePoints { get; set; }
    public float TimePlayed { get; set; }
    public int Win { get; set; }

    public int Score
    {
        get
        {
            // Rate per whole second times 333, rounded up. 100 spawned, 50 killed, 3 captured and
            // 1 lost over 59.2 s give 35 / 60 * 333 = 194.25, so 195.
            int result = Mathf.CeilToInt((VirionsSpawned*0.1f + VirionsKilled*0.1f + (CellsCaptured*10 - CellsLost*10))/
                                         (Mathf.CeilToInt(TimePlayed))*333.0f);

            if (result < 0)
            {
                result = 0;
            }
            return result;
        }
    }

    public override string ToString()
    {
        // 125 seconds prints as 02:05.
        string mins = Mathf.Floor(TimePlayed/60).ToString("00");
        string secs = Mathf.Floor(TimePlayed%60).ToString("00");

        return string.Format(
            "SCORE:{0}, Virions spawned: {1}, Virions killed: {2}, Cells Captured: {3}, Cells Lost: {4}, Time played: {5}:{6}",Score, VirionsSpawned, VirionsKilled,
            CellsCaptured, CellsLost, mins, secs) + " CellsAtEnd=" + CellsAtEnd;
    }
}
