/*
 * Wraps Google Play Games for the game. Awake registers this component as the shared instance,
 * activates the platform and sets the default leaderboard; Authenticate then signs the player in
 * and, on success, loads the saved multiplayer rank from cloud slot 0. Score, rank and achievement
 * reports, and the leaderboard and achievement screens, do nothing unless the local user is
 * authenticated. The static PlayerRank is shared by reportMPScore, saveScoreToCloud and the
 * OnStateLoaded callback, which overwrites it with the cloud value. Platform results arrive later
 * through callbacks that only log, and only when debugMode is set.
 */
using UnityEngine;
using System;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class AndroidGame : MonoBehaviour, OnStateLoadedListener {
	//singleton vars
	private bool debugMode = false;
	/// <summary>
	/// Multiplayer leaderboard id, assigned in Awake and used by showLeaderboardMP and
	/// reportMPScore.
	/// </summary>
	private static string mleaderBoard;
	
	private AndroidGame() {
	}
	
	private static AndroidGame instance = null;
	/// <summary>
	/// Returns the component that Awake stored; the lazy branch runs only if Instance is read
	/// before any Awake has run.
	/// </summary>
	public static AndroidGame Instance {
		get {
			if (instance == null) {
				instance = new AndroidGame();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Single-player leaderboard id, assigned in Awake before it is passed to the platform as the
	/// default.
	/// </summary>
	private static string leaderBoard = null;
	// The PlayerRank is alse stored on the GPG Cloud
	public static int PlayerRank;
	/// <summary>
	/// Activate must run before the cast on Social.Active, because only after activation is the
	/// active social platform a PlayGamesPlatform.
	/// </summary>
	void Awake()
	{
		instance = this;
		leaderBoard = "YOUR_LEADERBOARD_ID";
        mleaderBoard = "YOUR_MULTIPLAYER_LEADERBOARD_ID"; 
			
		PlayGamesPlatform.DebugLogEnabled = false;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();
		((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI(leaderBoard); //storing default leader and use it later to avoid switching
	}
	
	// Use this for initialization
	void Start () {
	}
	
	/// <summary>
	/// Sign-in is asynchronous. The cloud load is chained inside the success branch, so PlayerRank
	/// stays at its current value if sign-in fails.
	/// </summary>
	public void Authenticate()
	{
		Social.localUser.Authenticate((bool success) =>  {
			if (success) {
				if(debugMode)Debug.Log("GPG Authenticated");
				loadScoreFromCloud();
			} else {
				if(debugMode)Debug.Log("GPG Failed to authenticate");
			}
		});
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Resets the default leaderboard before opening the screen, because showLeaderboardMP may have
	/// switched it to the multiplayer board.
	/// </summary>
	public void showLeaderboard()
	{
		if(Authenticated){
			((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI(leaderBoard);
			Social.ShowLeaderboardUI();
		}
	}
	
	public void showLeaderboardMP()
	{
		if(Authenticated){
			((PlayGamesPlatform)Social.Active).SetDefaultLeaderboardForUI(mleaderBoard);
			Social.ShowLeaderboardUI();
		}
	}
	
	public void reportScore(int score)
	{
		if(Authenticated){
			Social.ReportScore( score , leaderBoard, (bool result) => {
				if (result) {
					if(debugMode)
						Debug.Log("Successfully submited score:"+score);
				} else {
					if(debugMode)
						Debug.Log("Failed to submited score:"+score);
				}
			});
		}
	}
	
	/// <summary>
	/// Submits the static PlayerRank, so the value it sends is the last one loaded from the cloud
	/// or set elsewhere.
	/// </summary>
	public void reportMPScore()
	{
		if(Authenticated){
			Social.ReportScore( PlayerRank , mleaderBoard, (bool result) => {
				if (result) {
					if(debugMode)
						Debug.Log("Successfully submited multiplayer ranking:"+PlayerRank);
				} else {
					if(debugMode)
						Debug.Log("Failed to submited multiplayer ranking:"+PlayerRank);
				}
			});
		}
	}
	
	public void showAchievements()
	{
		if(Authenticated){
			Social.ShowAchievementsUI();
		}
	}
	
	/// <summary>
	/// At 100 or above, the achievement is reported as fully complete. Below that, progress is
	/// rounded up and sent as a step increment; for example, 42.3 adds 43 steps.
	/// </summary>
	public void reportAchievement(string achievementId, float progress)
	{
		if(Authenticated){
			if(debugMode)Debug.Log("Reporting Achievement:"+achievementId+" Progress:"+progress);
			if(progress>=100){
		        Social.ReportProgress(achievementId, 100.0f, (bool success) => {
					if (success) {
						if(debugMode)Debug.Log("Successfully reported achievement progress");
		            } else {
		            	if(debugMode)Debug.Log("Failed to report achievement");
		        	}
				});
			}else{
				((PlayGamesPlatform)Social.Active).IncrementAchievement(achievementId, (int)Math.Ceiling(progress), (bool success) => {
                    if (success)
                    {
                        if (debugMode) Debug.Log("Successfully reported achievement progress");
                    }
                    else
                    {
                        if (debugMode) Debug.Log("Failed to report achievement");
                    }
                });
			}
		}
	}
	
	public void OnSubmitAC(bool result) 
	{
 		if(debugMode)Debug.Log("GPGUI: OnSubmitAchievement " + result);
 		if(result)
		{
		}
	}
	
	public void OnUnlockAC(bool result) 
	{
 		if(debugMode)Debug.Log("GPGUI: OnUnlockAC " + result);
	}

	public void GPGAuthResult(string result)
	{
		if(result=="success"){
		}
	}
	
	/// <summary>
	/// Reads the platform's sign-in state on every call. Every public action above checks it before
	/// doing anything.
	/// </summary>
	public bool Authenticated
	{
	    get 
		{
	        return Social.Active.localUser.authenticated;
	    }
	}
	
	public string getUsername(){
		return Social.Active.localUser.userName;
	}
	
	/*
	 * The user's rank is stored on the GPG Cloud.
	 * 
	 `saveScoreToCloud()` and `loadScoreFromCloud()` save and load the user's rank from the cloud.
	*/
	
	public void saveScoreToCloud()
	{
		// note that slot 0 used here is just a convenience constant for testing purpose
		if(debugMode)Debug.Log("Saving score:"+PlayerRank.ToString()+" to the GPG cloud");
		int slot = 0;
		// Packs the int into the four bytes BitConverter.GetBytes produces. OnStateLoaded reads
		// them back with ToInt32 at offset 0.
		byte[] data = System.BitConverter.GetBytes(PlayerRank);
		((PlayGamesPlatform)Social.Active).UpdateState(slot, data, this);
	}
	
	public void loadScoreFromCloud()
	{
		int slot = 0;
		((PlayGamesPlatform)Social.Active).LoadState(slot, this);
	}
	 
	public void OnStateSaved (bool success, int slot)
	{
		 if (success)
		{
			if(debugMode)    Debug.Log("Data saved to GPG Cloud");
		 }
		else
		{
			if(debugMode)    Debug.Log("Failed to save data to GPG Cloud");
		}
	 }
	
	/// <summary>
	/// On success with data, overwrites PlayerRank with the first four bytes. Null data or a failed
	/// load leaves PlayerRank unchanged.
	/// </summary>
	public void OnStateLoaded (bool success, int slot, byte[] data)
	{
	        if (success)
		{
			if(debugMode)    Debug.Log("Data loaded from GPG Cloud");
			if (data != null)
			{
				PlayerRank = BitConverter.ToInt32(data, 0);
				if(debugMode)    Debug.Log("Score on GPG is:"+PlayerRank.ToString());
			}
			else
			{
				if(debugMode)    Debug.Log("Score on GPG is NULL");
			}
	        }
		else
		{
			if(debugMode) Debug.Log("Failed to load data from GPG Cloud");
		}
	 } 
	 
	/// <summary>
	/// Resolves a slot conflict by keeping the server copy and discarding the local bytes.
	/// </summary>
	public byte[] OnStateConflict(int slot, byte[] local, byte[] server)
	 {
	        return server;
	 }

}
	/* end of GPG Cloud code for storing Score
	 * 
	*/
