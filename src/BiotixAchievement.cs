/*
 * Holds one achievement's name, its identifier on each of three platforms, and the image, reward
 * and description used for the Facebook variant. The constructor sets everything once. Afterward,
 * only the reward and the description can change; the name, identifiers and image are read-only.
 */
using UnityEngine;

public class BiotixAchievement {
	private string achievementName ; 
	
	private string achievementIdIOS ;
	private string achievementIdAndroid ;
	private string achievementIdFacebook ;
	
	private string achievementImageURL ; //only for facebook achievement
	private int achievementReward; //only for facebook achievement
	private string achievementDescription; //only for facebook achievement

	/// <summary>
	/// Stores each argument as given, with no checks, so null or empty identifiers pass through
	/// unchanged.
	/// </summary>
	public BiotixAchievement(string achievementName, string achievementIdIOS, string achievementIdAndroid, string achievementIdFacebook,
		string achievementImageURL, int achievementReward, string achievementDescription) {
		this.achievementName = achievementName;
		this.achievementIdIOS = achievementIdIOS;
		this.achievementIdAndroid = achievementIdAndroid;
		this.achievementIdFacebook = achievementIdFacebook;
		this.achievementImageURL = achievementImageURL;
		this.achievementReward = achievementReward;
		this.achievementDescription = achievementDescription; 
	}
	
	public string AchievementIdAndroid
	{
	    get
	    {
	        return this.achievementIdAndroid ;
	    }
	}
	
	public string AchievementIdFacebook
	{
	    get
	    {
	        return this.achievementIdFacebook ;
	    }
	}
	
	public string AchievementIdIOS
	{
	    get
	    {
	        return this.achievementIdIOS;
	    }
	}
	
	public string AchievementImageURL
	{
	    get
	    {
	        return this.achievementImageURL;
	    }
	}
	
	public string AchievementName
	{
	    get
	    {
	        return this.achievementName;
	    }
	}
	
	/// <summary>
	/// Settable, unlike the identifiers, so a reward can be adjusted after the achievement is
	/// built.
	/// </summary>
	public int AchievementReward
	{
		get
		{
			return this.achievementReward;
		}
		set
		{
			this.achievementReward = value;
		}
	}
	
	public string AchievementDescription
	{
		get
		{
			return this.achievementDescription;
		}
		set
		{
			this.achievementDescription = value;
		}
	}
}
