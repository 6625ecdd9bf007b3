using UnityEngine;

/// <summary>
/// Lifetime totals that the achievements are measured against, kept in PlayerPrefs.
/// </summary>
public class DataMaps
{
    public int TotalWins
    {
        get { return PlayerPrefs.GetInt("pp_total_wins"); }
        set { PlayerPrefs.SetInt("pp_total_wins", value); }
    }

    public int TotalVirions
    {
        get { return PlayerPrefs.GetInt("pp_total_virions"); }
        set { PlayerPrefs.SetInt("pp_total_virions", value); }
    }

    public int TotalCapturedCells
    {
        get { return PlayerPrefs.GetInt("pp_total_captured_cells"); }
        set { PlayerPrefs.SetInt("pp_total_captured_cells", value); }
    }

    /// <summary>
    /// Wins in a row. A loss sets it back to 0, and so does the three-in-a-row achievement.
    /// </summary>
    public int ProgressWins
    {
        get { return PlayerPrefs.GetInt("pp_progress_wins"); }
        set { PlayerPrefs.SetInt("pp_progress_wins", value); }
    }
}
