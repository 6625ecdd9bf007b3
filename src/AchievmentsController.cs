/*
 * Tracks the player's achievement progress across matches. It reports that progress to the Android
 * achievement service and posts stories through FacebookGame. Awake loads per-category progress
 * arrays and an unlock-flag array from PlayerPrefsX, then builds a catalog of BiotixAchievement
 * entries, and every report looks up its entry in that catalog by an ac_ key. After a match,
 * calculateAchievments runs four cumulative checks (virions, captured cells, wins, gene points),
 * each comparing a running total with five thresholds and reporting either a percentage delta or a
 * full unlock. It then checks repeatable per-match achievements from the GameStats. Each
 * cumulative method saves its own progress array, while the flag array is saved once at the end,
 * so Awake must have run before any calculation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Unity component. Two members have nearly the same name: acquiredAchievments holds persisted
/// int flags, while acquiredAchievements holds the entries unlocked in the latest calculation. Keep
/// them apart when editing.
/// </summary>
public class AchievmentsController:MonoBehaviour
{
	/// <summary>
	/// Stored progress toward the five virion thresholds: slot 0 is 1000, then 5000, 10000, 50000,
	/// and slot 4 is 100000. A slot stops changing once it reaches its threshold, because each
	/// block is guarded by a less-than check.
	/// </summary>
	private float[] virionsAch;
	/// <summary>
	/// Stored progress toward the captured-cell thresholds: slot 0 is 100, then 500, 1000, 3000,
	/// and slot 4 is 6000.
	/// </summary>
	private float[] capturedCellsAch;
	/// <summary>
	/// Stored progress toward the win thresholds: slot 0 is 10, then 50, 100, 250, and slot 4 is
	/// 500.
	/// </summary>
	private float[] totalWinsAch;
	/// <summary>
	/// Stored progress toward the gene-point thresholds: slot 0 is 10, then 20, 30, 40, and slot 4
	/// is 50.
	/// </summary>
	private float[] totalGenePointsAch;
	/// <summary>
	/// Persisted unlock flags, set to 1 once a cumulative achievement is granted. Slots 0–4 are
	/// gene points, 5–9 wins, 10–14 virions and 15–19 captured cells. Within each group the flags
	/// run from the largest threshold down, the opposite of the progress arrays, so a progress slot
	/// and its flag index must be changed together.
	/// </summary>
	private int[] acquiredAchievments;

	/// <summary>
	/// Catalog built in initGameAchievements. Every report and lookup in this class searches it, so
	/// it must exist before any calculation.
	/// </summary>
	private List<BiotixAchievement> gameAchievements;
	/// <summary>
	/// Entries unlocked during the most recent calculateAchievments call, in the order they were
	/// granted. The list is replaced with an empty one at the start of each call, so readers see
	/// only the latest match.
	/// </summary>
	public List<BiotixAchievement> acquiredAchievements;
	
	/// <summary>
	/// Unity calls Awake before any Start, so the arrays and catalog are ready before later code
	/// calls calculateAchievments or postTutorialAch.
	/// </summary>
	void Awake ()
	{
		InitMaps ();
		initGameAchievements ();
	}
	
	// Use this for initialization
	void Start ()
	{

	}

	/// <summary>
	/// Each array is read with 0 as the default value and the given length. On a first launch this
	/// yields five zeroed progress slots per category and 25 cleared flags.
	/// </summary>
	void InitMaps()
	{
		virionsAch = PlayerPrefsX.GetFloatArray ("virionsAch", 0f, 5);
		capturedCellsAch = PlayerPrefsX.GetFloatArray ("capturedCellsAch", 0f, 5);
		totalWinsAch = PlayerPrefsX.GetFloatArray ("totalWinsAch", 0f, 5);
		totalGenePointsAch = PlayerPrefsX.GetFloatArray ("totalGenePointsAch", 0f, 5);
		acquiredAchievments = PlayerPrefsX.GetIntArray ("acquiredAchievments", 0, 25);
	}

	/// <summary>
	/// Reports the tutorial achievement at 100 and posts its story. Unlike the cumulative unlocks
	/// it sets no flag and adds nothing to acquiredAchievements, so calling it again reports again.
	/// </summary>
	public void postTutorialAch()
	{
		reportAchievement("ac_tutorial_once",100);
		Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_tutorial_once").AchievementIdFacebook);
	}

	/// <summary>
	/// Runs once per finished match with that match's stats. It updates cumulative progress, checks
	/// the repeatable achievements, and leaves the unlocks in acquiredAchievements.
	/// </summary>
	public void calculateAchievments(GameStats gs)
	{
		// Must be reset before the calculate methods run, because they append unlocks to this
		// list.
		acquiredAchievements = new List<BiotixAchievement>();

		//first batch 
		calculateVirionsAch ();

		// These four calls touch separate progress arrays and separate flag slots, so their order
		// only affects the order of entries in acquiredAchievements.
		calculateCellsCapturedAch ();
		calculateNrWinsAch ();
		calculateGenePoints ();

		//cool stuff based on individual stats
		if(gs.CellsAtEnd==gs.TotalCells)
		{
			// Fires when the cell count at the end equals the total cells, with no Win check.
			// Repeatable achievements keep no flag, so each qualifying match reports 100, adds the
			// entry again and posts through postRAchievementStorie.
			reportAchievement("ac_allhosts_loop",100);
			acquiredAchievements.Add(getAchievementByIosId("ac_allhosts_loop"));
			Singleton<FacebookGame>.Instance.postRAchievementStorie(getAchievementByIosId("ac_allhosts_loop").AchievementIdFacebook);
		}

		// Needs Win equal to 1 and TimePlayed of at most 25; for example, 25 qualifies and 26 does
		// not.
		if (gs.Win == 1 && gs.TimePlayed <= 25) 
		{
			reportAchievement("ac_winfast_loop",100);
			acquiredAchievements.Add(getAchievementByIosId("ac_winfast_loop"));
			Singleton<FacebookGame>.Instance.postRAchievementStorie(getAchievementByIosId("ac_winfast_loop").AchievementIdFacebook);
		}

		// Needs a win with CellsLost equal to 0, regardless of time or how many cells were
		// captured.
		if(gs.Win ==1 && gs.CellsLost==0)
		{
			reportAchievement("ac_nonelost_loop",100);
			acquiredAchievements.Add(getAchievementByIosId("ac_nonelost_loop"));
			Singleton<FacebookGame>.Instance.postRAchievementStorie(getAchievementByIosId("ac_nonelost_loop").AchievementIdFacebook);
		}

		// Reads the streak counter from shared GameController state. Only an exact 3 triggers, and
		// the counter is reset to 0 right after, so the next streak starts over from zero.
		if(Singleton<GameController>.Instance.dataMaps.ProgressWins==3)
		{
			reportAchievement("ac_winrow_loop",100);
			acquiredAchievements.Add(getAchievementByIosId("ac_winrow_loop"));
			Singleton<FacebookGame>.Instance.postRAchievementStorie(getAchievementByIosId("ac_winrow_loop").AchievementIdFacebook);
			Singleton<GameController>.Instance.dataMaps.ProgressWins=0;
		}


		// Flags are saved once, after all four cumulative methods may have set them. The progress
		// arrays were already saved inside those methods.
		PlayerPrefsX.SetIntArray ("acquiredAchievments", acquiredAchievments);
	
	}

	/// <summary>
	/// Sums the five stat levels stored in PlayerPrefs (missing keys read as 0), then walks the
	/// gene thresholds from 50 down to 10. Unlike the other categories, it checks the
	/// partial-progress case first. While the flag is clear and the new total is under the
	/// threshold, it reports the percent rise if that is at least 1; otherwise it restores the old
	/// stored value. Example for threshold 10: stored 4 and sum 7 give 40% and 70%, so 30 is
	/// reported and 7 is kept.
	/// </summary>
	private void calculateGenePoints()
	{
		int genePoints=0;
		genePoints+=PlayerPrefs.GetInt("pp_stat_speed");
		genePoints+=PlayerPrefs.GetInt("pp_stat_strength");
		genePoints+=PlayerPrefs.GetInt("pp_stat_defense");
		genePoints+=PlayerPrefs.GetInt("pp_stat_reproduction");
		genePoints+=PlayerPrefs.GetInt("pp_stat_injection");
		// Slot 4 pairs with flag 0 and threshold 50.
		if (totalGenePointsAch [4] < 50) 
		{
			float oldProgress = totalGenePointsAch[4];
			// Computed before the slot is overwritten, so the delta measures progress since the
			// last kept value.
			float oldPercentage=(totalGenePointsAch [4]*100)/50;
			totalGenePointsAch [4] = genePoints;
			float newPercentage=(totalGenePointsAch [4]*100)/50;
			if (acquiredAchievments[0]==0 && totalGenePointsAch [4] < 50)
			{
				if(newPercentage-oldPercentage>=1)
				{
					reportAchievement("ac_gene_50",newPercentage-oldPercentage);
				}
				else
				{
					// Restoring the old value keeps the baseline at the last reported amount, so a
					// later report covers the whole gain since then. A drop in the sum also lands
					// here, because its delta is negative.
					totalGenePointsAch [4] = oldProgress;
				}
			}
			else
			{
				// Reached when the flag is already set or the new total has hit the threshold. A
				// grant reports 100, adds the entry, posts the story and sets flag 0, so later
				// matches skip the grant.
				if(acquiredAchievments[0]==0 && genePoints == 50)
				{
					reportAchievement("ac_gene_50",100);
					acquiredAchievements.Add(getAchievementByIosId("ac_gene_50"));
					Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_gene_50").AchievementIdFacebook);
					acquiredAchievments[0]=1;
				}
			}
		}
		// Slot 3 pairs with flag 1 and threshold 40. This block and the lower ones grant the
		// unlock once the sum reaches or passes the threshold.
		if (totalGenePointsAch [3] < 40) 
		{
			float oldProgress = totalGenePointsAch[3];
			float oldPercentage=(totalGenePointsAch [3]*100)/40;
			totalGenePointsAch [3] = genePoints;
			float newPercentage=(totalGenePointsAch [3]*100)/40;
			if (acquiredAchievments[1]==0 && totalGenePointsAch [3] < 40)
			{
				if(newPercentage-oldPercentage>=1)
				{
					reportAchievement("ac_gene_40",newPercentage-oldPercentage);
				}
				else
				{
					totalGenePointsAch [3] = oldProgress;
				}
			}
			else
			{
				if(acquiredAchievments[1]==0 && genePoints >=40)
				{
					reportAchievement("ac_gene_40",100);
					acquiredAchievements.Add(getAchievementByIosId("ac_gene_40"));
					Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_gene_40").AchievementIdFacebook);
					acquiredAchievments[1]=1;
				}
			}
		}
		// Slot 2 pairs with flag 2 and threshold 30. For example, stored 21 and sum 30 skip the
		// partial branch and grant the unlock.
		if (totalGenePointsAch [2] < 30) 
		{
			float oldProgress = totalGenePointsAch[2];
			float oldPercentage=(totalGenePointsAch [2]*100)/30;
			totalGenePointsAch [2] = genePoints;
			float newPercentage=(totalGenePointsAch [2]*100)/30;
			if (acquiredAchievments[2]==0 && totalGenePointsAch [2] < 30)
			{
				if(newPercentage-oldPercentage>=1)
				{
					reportAchievement("ac_gene_30",newPercentage-oldPercentage);
				}
				else
				{
					totalGenePointsAch [2] = oldProgress;
				}
			}
			else
			{
				if(acquiredAchievments[2]==0 && genePoints >=30)
				{
					reportAchievement("ac_gene_30",100);
					acquiredAchievements.Add(getAchievementByIosId("ac_gene_30"));
					Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_gene_30").AchievementIdFacebook);
					acquiredAchievments[2]=1;
				}
			}
		}
		// Slot 1 pairs with flag 3 and threshold 20; each gene point here is worth 5 percent.
		if (totalGenePointsAch [1] < 20) 
		{
			float oldProgress = totalGenePointsAch[1];
			float oldPercentage=(totalGenePointsAch [1]*100)/20;
			totalGenePointsAch [1] = genePoints;
			float newPercentage=(totalGenePointsAch [1]*100)/20;
			if (acquiredAchievments[3]==0 && totalGenePointsAch [1] < 20)
			{
				if(newPercentage-oldPercentage>=1)
				{
					reportAchievement("ac_gene_20",newPercentage-oldPercentage);
				}
				else
				{
					totalGenePointsAch [1] = oldProgress;
				}
			}
			else
			{
				if(acquiredAchievments[3]==0 && genePoints >=20)
				{
					reportAchievement("ac_gene_20",100);
					acquiredAchievements.Add(getAchievementByIosId("ac_gene_20"));
					Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_gene_20").AchievementIdFacebook);
					acquiredAchievments[3]=1;
				}
			}
		}
		// Slot 0 pairs with flag 4 and threshold 10, the first gene unlock a player can reach.
		if (totalGenePointsAch [0] < 10) 
		{
			float oldProgress = totalGenePointsAch[0];
			float oldPercentage=(totalGenePointsAch [0]*100)/10;
			totalGenePointsAch [0] = genePoints;
			float newPercentage=(totalGenePointsAch [0]*100)/10;
			if (acquiredAchievments[4]==0 && totalGenePointsAch [0] < 10)
			{
				if(newPercentage-oldPercentage>=1)
				{
					reportAchievement("ac_gene_10",newPercentage-oldPercentage);
				}
				else
				{
					totalGenePointsAch [0] = oldProgress;
				}
			}
			else
			{
				if(acquiredAchievments[4]==0 && genePoints >=10)
				{
					reportAchievement("ac_gene_10",100);
					acquiredAchievements.Add(getAchievementByIosId("ac_gene_10"));
					Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_gene_10").AchievementIdFacebook);
					acquiredAchievments[4]=1;
				}
			}
		}

		// Saved every call; slots that were restored simply keep their previous values.
		PlayerPrefsX.SetFloatArray ("totalGenePointsAch", totalGenePointsAch);
	}

	/// <summary>
	/// Compares GameController's TotalWins with the thresholds 500, 250, 100, 50 and 10 (progress
	/// slots 4 to 0, flags 5 to 9). Each block first overwrites the slot with the current total and
	/// grants the unlock if the total reaches the threshold. Otherwise it reports the percent rise,
	/// or restores the slot when the rise is under 1.
	/// </summary>
	private void calculateNrWinsAch()
	{
		if (totalWinsAch[4] < 500) 
		{
			float oldProgress = totalWinsAch[4];
			// Taken before the overwrite on the next line; the delta depends on this order.
			float oldPercentage=(totalWinsAch [4]*100)/500;
			totalWinsAch [4] = Singleton<GameController>.Instance.dataMaps.TotalWins;
			// Grant path: report 100, record the entry, post the story, then set the flag so the
			// grant cannot repeat.
			if(acquiredAchievments[5]==0 && totalWinsAch [4] >= 500)
			{
				reportAchievement("ac_win_500",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_win_500"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_win_500").AchievementIdFacebook);
				acquiredAchievments[5]=1;
			}
			else
			{
				if(acquiredAchievments[5]==0)
				{
					float newPercentage=(totalWinsAch [4]*100)/500;
					// Example at 500: stored 0 and TotalWins 3 give 0.6%, so the slot is restored
					// to 0. When TotalWins later reaches 5, the rise is 1%, so 1 is reported and 5
					// is kept.
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_win_500",newPercentage-oldPercentage);
					}
					else
					{
						totalWinsAch [4] = oldProgress;
					}
				}
			}
		}
		// Slot 3 pairs with flag 6 and threshold 250; each win here is 0.4 percent, so at least
		// three wins must accumulate before a report.
		if (totalWinsAch[3] < 250) 
		{
			float oldProgress = totalWinsAch[3];
			float oldPercentage=(totalWinsAch [3]*100)/250;
			totalWinsAch [3] = Singleton<GameController>.Instance.dataMaps.TotalWins;
			if(acquiredAchievments[6]==0 && totalWinsAch [3] >=250)
			{
				reportAchievement("ac_win_250",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_win_250"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_win_250").AchievementIdFacebook);
				acquiredAchievments[6]=1;
			}
			else
			{
				if(acquiredAchievments[6]==0)
				{
					float newPercentage=(totalWinsAch [3]*100)/250;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_win_250",newPercentage-oldPercentage);
					}
					else
					{
						totalWinsAch [3] = oldProgress;
					}
				}
			}
		}
		// Slot 2 pairs with flag 7. With threshold 100, the percentage equals the win count, so
		// every new win reports exactly one percent per win.
		if (totalWinsAch[2] < 100) 
		{
			float oldProgress = totalWinsAch[2];
			float oldPercentage=(totalWinsAch [2]*100)/100;
			totalWinsAch [2] = Singleton<GameController>.Instance.dataMaps.TotalWins;
			if(acquiredAchievments[7]==0 && totalWinsAch [2] >=100)
			{
				reportAchievement("ac_win_100",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_win_100"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_win_100").AchievementIdFacebook);
				acquiredAchievments[7]=1;
			}
			else
			{
				if(acquiredAchievments[7]==0)
				{
					float newPercentage=(totalWinsAch [2]*100)/100;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_win_100",newPercentage-oldPercentage);
					}
					else
					{
						totalWinsAch [2] = oldProgress;
					}
				}
			}
		}
		// Slot 1 pairs with flag 8 and threshold 50; each win is 2 percent.
		if (totalWinsAch[1] < 50) 
		{
			float oldProgress = totalWinsAch[1];
			float oldPercentage=(totalWinsAch [1]*100)/50;
			totalWinsAch [1] = Singleton<GameController>.Instance.dataMaps.TotalWins;
			if(acquiredAchievments[8]==0 && totalWinsAch [1] >=50)
			{
				reportAchievement("ac_win_50",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_win_50"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_win_50").AchievementIdFacebook);
				acquiredAchievments[8]=1;
			}
			else
			{
				if(acquiredAchievments[8]==0)
				{
					float newPercentage=(totalWinsAch [1]*100)/50;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_win_50",newPercentage-oldPercentage);
					}
					else
					{
						totalWinsAch [1] = oldProgress;
					}
				}
			}
		}
		// Slot 0 pairs with flag 9 and threshold 10; each win is 10 percent, so the first win
		// reports 10.
		if (totalWinsAch[0] < 10) 
		{
			float oldProgress = totalWinsAch[0];
			float oldPercentage=(totalWinsAch [0]*100)/10;
			totalWinsAch [0] = Singleton<GameController>.Instance.dataMaps.TotalWins;
			if(acquiredAchievments[9]==0 && totalWinsAch [0] >=10)
			{
				reportAchievement("ac_win_10",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_win_10"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_win_10").AchievementIdFacebook);
				acquiredAchievments[9]=1;
			}
			else
			{
				if(acquiredAchievments[9]==0)
				{
					float newPercentage=(totalWinsAch [0]*100)/10;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_win_10",newPercentage-oldPercentage);
					}
					else
					{
						totalWinsAch [0] = oldProgress;
					}
				}
			}
		}
		// Persists the wins progress whether or not anything was reported.
		PlayerPrefsX.SetFloatArray ("totalWinsAch", totalWinsAch);
	}

	/// <summary>
	/// Same pattern as the wins method, using GameController's TotalVirions against 100000, 50000,
	/// 10000, 5000 and 1000 (slots 4 to 0, flags 10 to 14). The compared thresholds match the
	/// catalog descriptions, not the numbers inside the ac_spawned keys.
	/// </summary>
	private void calculateVirionsAch()
	{
		if (virionsAch[4] < 100000) 
		{
			float oldProgress = virionsAch[4];
			float oldPercentage=(virionsAch [4]*100)/100000;
			virionsAch [4] = Singleton<GameController>.Instance.dataMaps.TotalVirions;
			// The unlock test runs before the delta is computed, so a jump straight past the
			// threshold grants 100 without a partial report.
			if(acquiredAchievments[10]==0 && virionsAch [4] >= 100000)
			{
				reportAchievement("ac_spawned_50000",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_spawned_50000"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_spawned_50000").AchievementIdFacebook);
				acquiredAchievments[10]=1;
			}
			else
			{
				if(acquiredAchievments[10]==0)
				{
					float newPercentage=(virionsAch [4]*100)/100000;
					if(newPercentage-oldPercentage>=1)
					{
						// Example: stored 2000 and total 3500 at threshold 100000 give 2% and
						// 3.5%, so 1.5 is reported and 3500 is kept.
						reportAchievement("ac_spawned_50000",newPercentage-oldPercentage);
					}
					else
					{
						// Small gains under one percent are held back here until enough
						// accumulate; at 100000, that is under 1000 virions.
						virionsAch [4] = oldProgress;
					}
				}
			}
		}
		// Slot 3 pairs with flag 11 and threshold 50000.
		if (virionsAch[3] < 50000) 
		{
			float oldProgress = virionsAch[3];
			float oldPercentage=(virionsAch [3]*100)/50000;
			virionsAch [3] = Singleton<GameController>.Instance.dataMaps.TotalVirions;
			if(acquiredAchievments[11]==0 && virionsAch [3] >= 50000)
			{
				reportAchievement("ac_spawned_10000",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_spawned_10000"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_spawned_10000").AchievementIdFacebook);
				acquiredAchievments[11]=1;
			}
			else
			{
				if(acquiredAchievments[11]==0)
				{
					float newPercentage=(virionsAch [3]*100)/50000;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_spawned_10000",newPercentage-oldPercentage);
					}
					else
					{
						virionsAch [3] = oldProgress;
					}
				}
			}
		}
		// Slot 2 pairs with flag 12 and threshold 10000.
		if (virionsAch[2] < 10000) 
		{
			float oldProgress = virionsAch[2];
			float oldPercentage=(virionsAch [2]*100)/10000;
			virionsAch [2] = Singleton<GameController>.Instance.dataMaps.TotalVirions;
			if(acquiredAchievments[12]==0 && virionsAch [2] >= 10000)
			{
				reportAchievement("ac_spawned_5000",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_spawned_5000"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_spawned_5000").AchievementIdFacebook);
				acquiredAchievments[12]=1;
			}
			else
			{
				if(acquiredAchievments[12]==0)
				{
					float newPercentage=(virionsAch [2]*100)/10000;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_spawned_5000",newPercentage-oldPercentage);
					}
					else
					{
						virionsAch [2] = oldProgress;
					}
				}
			}
		}
		// Slot 1 pairs with flag 13 and threshold 5000.
		if (virionsAch[1] < 5000) 
		{
			float oldProgress = virionsAch[1];
			float oldPercentage=(virionsAch [1]*100)/5000;
			virionsAch [1] = Singleton<GameController>.Instance.dataMaps.TotalVirions;
			if(acquiredAchievments[13]==0 && virionsAch [1] >= 5000)
			{
				reportAchievement("ac_spawned_2000",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_spawned_2000"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_spawned_2000").AchievementIdFacebook);
				acquiredAchievments[13]=1;
			}
			else
			{
				if(acquiredAchievments[13]==0)
				{
					float newPercentage=(virionsAch [1]*100)/5000;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_spawned_2000",newPercentage-oldPercentage);
					}
					else
					{
						virionsAch [1] = oldProgress;
					}
				}
			}
		}
		// Slot 0 pairs with flag 14 and threshold 1000; for example, stored 0 and total 250 report
		// 25.
		if (virionsAch[0] < 1000) 
		{
			float oldProgress = virionsAch[0];
			float oldPercentage=(virionsAch [0]*100)/1000;
			virionsAch [0] = Singleton<GameController>.Instance.dataMaps.TotalVirions;
			if(acquiredAchievments[14]==0 && virionsAch [0] >= 1000)
			{
				reportAchievement("ac_spawned_500",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_spawned_500"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_spawned_500").AchievementIdFacebook);
				acquiredAchievments[14]=1;
			}
			else
			{
				if(acquiredAchievments[14]==0)
				{
					float newPercentage=(virionsAch [0]*100)/1000;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_spawned_500",newPercentage-oldPercentage);
					}
					else
					{
						virionsAch [0] = oldProgress;
					}
				}
			}
		}
		// Persists the virion progress array.
		PlayerPrefsX.SetFloatArray ("virionsAch", virionsAch);
	}

	/// <summary>
	/// Same pattern, using GameController's TotalCapturedCells against 6000, 3000, 1000, 500 and
	/// 100 (slots 4 to 0, flags 15 to 19).
	/// </summary>
	private void calculateCellsCapturedAch()
	{
		if (capturedCellsAch[4] < 6000) 
		{
			float oldProgress = capturedCellsAch[4];
			float oldPercentage=(capturedCellsAch [4]*100)/6000;
			capturedCellsAch [4] = Singleton<GameController>.Instance.dataMaps.TotalCapturedCells;
			if(acquiredAchievments[15]==0 && capturedCellsAch [4] >= 6000)
			{
				reportAchievement("ac_captured_1000",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_captured_1000"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_captured_1000").AchievementIdFacebook);
				acquiredAchievments[15]=1;
			}
			else
			{
				if(acquiredAchievments[15]==0)
				{
					float newPercentage=(capturedCellsAch [4]*100)/6000;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_captured_1000",newPercentage-oldPercentage);
					}
					else
					{
						capturedCellsAch [4] = oldProgress;
					}
				}
			}
		}
		// Slot 3 pairs with flag 16 and threshold 3000.
		if (capturedCellsAch[3] < 3000) 
		{
			float oldProgress = capturedCellsAch[3];
			float oldPercentage=(capturedCellsAch [3]*100)/3000;
			capturedCellsAch [3] = Singleton<GameController>.Instance.dataMaps.TotalCapturedCells;
			if(acquiredAchievments[16]==0 && capturedCellsAch [3] >= 3000)
			{
				reportAchievement("ac_captured_500",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_captured_500"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_captured_500").AchievementIdFacebook);
				acquiredAchievments[16]=1;
			}
			else
			{
				if(acquiredAchievments[16]==0)
				{
					float newPercentage=(capturedCellsAch [3]*100)/3000;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_captured_500",newPercentage-oldPercentage);
					}
					else
					{
						capturedCellsAch [3] = oldProgress;
					}
				}
			}
		}
		// Slot 2 pairs with flag 17 and threshold 1000.
		if (capturedCellsAch[2] < 1000) 
		{
			float oldProgress = capturedCellsAch[2];
			float oldPercentage=(capturedCellsAch [2]*100)/1000;
			capturedCellsAch [2] = Singleton<GameController>.Instance.dataMaps.TotalCapturedCells;
			if(acquiredAchievments[17]==0 && capturedCellsAch [2] >= 1000)
			{
				reportAchievement("ac_captured_250",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_captured_250"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_captured_250").AchievementIdFacebook);
				acquiredAchievments[17]=1;
			}
			else
			{
				if(acquiredAchievments[17]==0)
				{
					float newPercentage=(capturedCellsAch [2]*100)/1000;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_captured_250",newPercentage-oldPercentage);
					}
					else
					{
						capturedCellsAch [2] = oldProgress;
					}
				}
			}
		}
		// Slot 1 pairs with flag 18 and threshold 500; each captured cell is 0.2 percent.
		if (capturedCellsAch[1] < 500) 
		{
			float oldProgress = capturedCellsAch[1];
			float oldPercentage=(capturedCellsAch [1]*100)/500;
			capturedCellsAch [1] = Singleton<GameController>.Instance.dataMaps.TotalCapturedCells;
			if(acquiredAchievments[18]==0 && capturedCellsAch [1] >= 500)
			{
				reportAchievement("ac_captured_100",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_captured_100"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_captured_100").AchievementIdFacebook);
				acquiredAchievments[18]=1;
			}
			else
			{
				if(acquiredAchievments[18]==0)
				{
					float newPercentage=(capturedCellsAch [1]*100)/500;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_captured_100",newPercentage-oldPercentage);
					}
					else
					{
						capturedCellsAch [1] = oldProgress;
					}
				}
			}
		}
		// Slot 0 pairs with flag 19 and threshold 100.
		if (capturedCellsAch[0] < 100) 
		{
			float oldProgress = capturedCellsAch[0];
			float oldPercentage=(capturedCellsAch [0]*100)/100;
			capturedCellsAch [0] = Singleton<GameController>.Instance.dataMaps.TotalCapturedCells;
			if(acquiredAchievments[19]==0 && capturedCellsAch [0] >= 100)
			{
				reportAchievement("ac_captured_50",100);
				acquiredAchievements.Add(getAchievementByIosId("ac_captured_50"));
				Singleton<FacebookGame>.Instance.postAchievementStorie(getAchievementByIosId("ac_captured_50").AchievementIdFacebook);
				acquiredAchievments[19]=1;
			}
			else
			{
				if(acquiredAchievments[19]==0)
				{
					// Example: stored 40 and total 43 give 40% and 43%, so 3 is reported and 43 is
					// kept.
					float newPercentage=(capturedCellsAch [0]*100)/100;
					if(newPercentage-oldPercentage>=1)
					{
						reportAchievement("ac_captured_50",newPercentage-oldPercentage);
					}
					else
					{
						capturedCellsAch [0] = oldProgress;
					}
				}
			}
		}
		// Persists the captured-cell progress array.
		PlayerPrefsX.SetFloatArray ("capturedCellsAch", capturedCellsAch);
	}

	/// <summary>
	/// Translates an ac_ key into the Android id through the catalog and forwards the progress
	/// value. That value is either 100 for an unlock or a percentage delta from the calculate
	/// methods. The key must be in the catalog, because the lookup result is dereferenced directly.
	/// </summary>
	private void reportAchievement(String achievmentId, float progress)
	{

		AndroidGame.Instance.reportAchievement(getAchievementByIosId(achievmentId).AchievementIdAndroid,progress);
	}

	/// <summary>
	/// Builds the 25-entry catalog: five entries each for virions, captured cells, wins and gene
	/// points, four repeatable match achievements and one tutorial entry. Each entry takes a title,
	/// the ac_ key, two store ids, an image, a number (250 for cumulative entries, 100 for the
	/// rest) and a description. Lookups return the first match, so keys must stay unique.
	/// </summary>
	private void initGameAchievements()
	{
		gameAchievements = new List<BiotixAchievement> ();
		// Virion entries; the descriptions give the thresholds that calculateVirionsAch compares.
		gameAchievements.Add (new BiotixAchievement("Not Alone", "ac_spawned_500", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_01", "FACEBOOK_ACHIEVEMENT_ID_01", "http://game-assets.example/virions.png", 
		                                            250, "Spawn 1000 viruses in an epic fight for survival"));
		gameAchievements.Add (new BiotixAchievement("Pack", "ac_spawned_2000", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_02", "FACEBOOK_ACHIEVEMENT_ID_02", "http://game-assets.example/virions.png", 
		                                            250, "Spawn 5000 viruses in an epic fight for survival"));
		gameAchievements.Add (new BiotixAchievement("Horde", "ac_spawned_5000", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_03", "FACEBOOK_ACHIEVEMENT_ID_03", "http://game-assets.example/virions.png", 
		                                            250, "Spawn 10000 viruses in an epic fight for survival"));
		gameAchievements.Add (new BiotixAchievement("We Are The Swarm", "ac_spawned_10000", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_04", "FACEBOOK_ACHIEVEMENT_ID_04", "http://game-assets.example/virions.png", 
		                                            250, "Spawn 50000 viruses in an epic fight for survival"));
		gameAchievements.Add (new BiotixAchievement("Like Rabbits", "ac_spawned_50000", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_05", "FACEBOOK_ACHIEVEMENT_ID_05", "http://game-assets.example/virions.png", 
		                                            250, "Spawn 100000 viruses in an epic fight for survival"));

		// Captured-cell entries, checked by calculateCellsCapturedAch.
		gameAchievements.Add (new BiotixAchievement("Monocellular", "ac_captured_50", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_06", "FACEBOOK_ACHIEVEMENT_ID_06", "http://game-assets.example/cells.png", 
		                                            250, "Capture and assimilate 100 host cells on your way to total domination"));
		gameAchievements.Add (new BiotixAchievement("Pluricellular", "ac_captured_100", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_07", "FACEBOOK_ACHIEVEMENT_ID_07", "http://game-assets.example/cells.png", 
		                                            250, "Capture and assimilate 500 host cells on your way to total domination"));
		gameAchievements.Add (new BiotixAchievement("Colony", "ac_captured_250", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_08", "FACEBOOK_ACHIEVEMENT_ID_08", "http://game-assets.example/cells.png", 
		                                            250, "Capture and assimilate 1000 host cells on your way to total domination"));
		gameAchievements.Add (new BiotixAchievement("Ecosystem", "ac_captured_500", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_09", "FACEBOOK_ACHIEVEMENT_ID_09", "http://game-assets.example/cells.png", 
		                                            250, "Capture and assimilate 3000 host cells on your way to total domination"));
		gameAchievements.Add (new BiotixAchievement("Bio Empire", "ac_captured_1000", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_10", "FACEBOOK_ACHIEVEMENT_ID_10", "http://game-assets.example/cells.png", 
		                                            250, "Capture and assimilate 6000 host cells on your way to total domination"));
		// Win entries, checked by calculateNrWinsAch.
		gameAchievements.Add (new BiotixAchievement("Local Infection", "ac_win_10", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_11", "FACEBOOK_ACHIEVEMENT_ID_11", "http://game-assets.example/wins.png", 
		                                            250, "Win 10 battles and prove that you control one of the most dangerous species out there"));
		gameAchievements.Add (new BiotixAchievement("Airborne", "ac_win_50", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_12", "FACEBOOK_ACHIEVEMENT_ID_12", "http://game-assets.example/wins.png", 
		                                            250, "Win 50 battles and prove that you control one of the most dangerous species out there"));
		gameAchievements.Add (new BiotixAchievement("Contagious", "ac_win_100", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_13", "FACEBOOK_ACHIEVEMENT_ID_13", "http://game-assets.example/wins.png", 
		                                            250, "Win 100 battles and prove that you control one of the most dangerous species out there"));
		gameAchievements.Add (new BiotixAchievement("Epidemic", "ac_win_250", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_14", "FACEBOOK_ACHIEVEMENT_ID_14", "http://game-assets.example/wins.png", 
		                                            250, "Win 250 battles and prove that you control one of the most dangerous species out there"));
		gameAchievements.Add (new BiotixAchievement("Pandemic", "ac_win_500", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_15", "FACEBOOK_ACHIEVEMENT_ID_15", "http://game-assets.example/wins.png", 
		                                            250, "Win 500 battles and prove that you control one of the most dangerous species out there"));
		
		// Gene-point entries, checked by calculateGenePoints against the summed stat levels.
		gameAchievements.Add (new BiotixAchievement("Resistant", "ac_gene_10", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_16", "FACEBOOK_ACHIEVEMENT_ID_16", "http://game-assets.example/gene.png", 
		                                            250, "Make 10 upgrades and evolve the dominant species"));
		gameAchievements.Add (new BiotixAchievement("Antibiotic", "ac_gene_20", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_17", "FACEBOOK_ACHIEVEMENT_ID_17", "http://game-assets.example/gene.png", 
		                                            250, "Make 20 upgrades and evolve the dominant species"));
		gameAchievements.Add (new BiotixAchievement("Immune", "ac_gene_30", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_18", "FACEBOOK_ACHIEVEMENT_ID_18", "http://game-assets.example/gene.png", 
		                                            250, "Make 30 upgrades and evolve the dominant species"));
		gameAchievements.Add (new BiotixAchievement("Incurable", "ac_gene_40", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_19", "FACEBOOK_ACHIEVEMENT_ID_19", "http://game-assets.example/gene.png", 
		                                            250, "Make 40 upgrades and evolve the dominant species"));
		gameAchievements.Add (new BiotixAchievement("Lethal", "ac_gene_50", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_20", "FACEBOOK_ACHIEVEMENT_ID_20", "http://game-assets.example/gene.png", 
		                                            250, "Make 50 upgrades and evolve the dominant species"));

		// Repeatable entries, reported from calculateAchievments on every qualifying match.
		gameAchievements.Add (new BiotixAchievement("Total Control", "ac_allhosts_loop", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_21", "FACEBOOK_ACHIEVEMENT_ID_21", "http://game-assets.example/repeatable.png", 
		                                            100, "Capture all host cells in a battle"));
		gameAchievements.Add (new BiotixAchievement("Havoc", "ac_winfast_loop", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_22", "FACEBOOK_ACHIEVEMENT_ID_22", "http://game-assets.example/repeatable.png", 
		                                            100, "Complete a level in less than 25 seconds"));
		gameAchievements.Add (new BiotixAchievement("Absolute Domination", "ac_nonelost_loop", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_23", "FACEBOOK_ACHIEVEMENT_ID_23", "http://game-assets.example/repeatable.png", 
		                                            100, "Complete a level without loosing any host cell"));
		gameAchievements.Add (new BiotixAchievement("Biohazard", "ac_winrow_loop", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_24", "FACEBOOK_ACHIEVEMENT_ID_24", "http://game-assets.example/repeatable.png", 
		                                            100, "Three consecutive wins"));

		// Tutorial entry, reported only through postTutorialAch.
		gameAchievements.Add (new BiotixAchievement("Genesis", "ac_tutorial_once", 
		                                            "PLAY_GAMES_ACHIEVEMENT_ID_25", "FACEBOOK_ACHIEVEMENT_ID_25", "http://game-assets.example/genesis.png", 
		                                            100, "Tutorial completed"));

	}

	/// <summary>
	/// Linear search comparing the key with each entry's AchievementIdIOS. It returns the first
	/// match, or null when none matches. Every caller in this class uses the result immediately, so
	/// a key missing from the catalog throws a NullReferenceException.
	/// </summary>
	public BiotixAchievement getAchievementByIosId(String iosId)
	{
		foreach(BiotixAchievement ba in gameAchievements)
		{
			if(ba.AchievementIdIOS.Equals(iosId))
			{
				return ba;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Same linear search over AchievementIdAndroid; it returns null when no entry matches, and the
	/// caller must check for that.
	/// </summary>
	public BiotixAchievement getAchievementByAndroidId(String androidId)
	{
		foreach(BiotixAchievement ba in gameAchievements)
		{
			if(ba.AchievementIdAndroid.Equals(androidId))
			{
				return ba;
			}
		}
		return null;
	}

	/// <summary>
	/// Same linear search over AchievementIdFacebook; it returns the first match or null.
	/// </summary>
	public BiotixAchievement getAchievementByFacebookId(String facebookId)
	{
		foreach(BiotixAchievement ba in gameAchievements)
		{
			if(ba.AchievementIdFacebook.Equals(facebookId))
			{
				return ba;
			}
		}
		return null;
	}

}
