/*
 * Checks the menu's rewards and views: gene points paid for invites and feed posts, the rank saved
 * to the cloud, and the strength view. Each test calls game objects by name through Call and reads
 * the results from PlayerPrefs, the Menu FSM or the view.
 */
using System;
using System.Collections.Generic;
using Facebook;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    private static int GenePoints
    {
        get { return PlayerPrefs.GetInt("pp_gene_points"); }
    }

    private static FsmInt MenuInt(string name)
    {
        // Returns an integer variable of the Menu object's PlayMaker FSM, looked up by name.
        return GameObject.Find("Menu").GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmInt(name);
    }

    private static void Invite(params string[] friends)
    {
        FB.Friends = new List<string>(friends);
        Call("FacebookGame", "inviteFriends");
    }

    [Fact]
    public void InvitesSignInFirstAndPayOnceForEachNewFriend()
    {
        Start(1);
        // Three new friends pay 450, 150 each, on top of the sign-in reward.
        Invite("11", "12", "13");
        Assert.True(FB.IsLoggedIn);
        // The first sign-in pays 1000.
        Assert.Equal(1000 + 450, GenePoints);
        Assert.Equal(1000 + 450, MenuInt("gene_points_i").Value);

        // Of 12 and 14, only 14 is new, so 150 more brings the total to 1600, and an empty invite
        // then pays nothing.
        Invite("12", "14");
        Assert.Equal(1000 + 600, GenePoints);
        Invite();
        Assert.Equal(1000 + 600, GenePoints);
    }

    [Fact]
    public void TheFeedRewardIsPaidOnce()
    {
        Start(1);
        Call("FacebookGame", "postFbFeed");
        Call("FacebookGame", "postFbFeed");
        // The second feed post adds nothing to the 500.
        Assert.Equal(1000 + 500, GenePoints);

        Call("FacebookGame", "postAchievementFeed", "ac_win_10");
        Assert.Equal(1000 + 750, GenePoints);
        Assert.Contains("FSM ACManager: next_ac_view", log.ToString());
    }

    [Fact]
    public void TheRankSavedToTheCloudComesBackOnlyOnceSignedIn()
    {
        Start(1);
        AndroidGame.PlayerRank = 7;
        Call("AndroidGame", "saveScoreToCloud");
        // A rank saved before sign-in is not kept, so after signing in, a load leaves the rank at
        // 0.
        Call("AndroidGame", "Authenticate");
        AndroidGame.PlayerRank = 0;
        Call("AndroidGame", "loadScoreFromCloud");
        Assert.Equal(0, AndroidGame.PlayerRank);

        AndroidGame.PlayerRank = 9;
        Call("AndroidGame", "saveScoreToCloud");
        AndroidGame.PlayerRank = 0;
        Call("AndroidGame", "loadScoreFromCloud");
        Assert.Equal(9, AndroidGame.PlayerRank);
    }

    [Fact]
    public void TheStrengthViewFollowsARaise()
    {
        Start(1);
        GameObject[] levels = GameObject.Find("StrVisualizer").GetComponent<StrVisualizer>().strVisualizers;
        MenuInt("stat_strength_i").Value = 3;
        Call("StrVisualizer", "Init");
        Assert.Equal(3, Array.FindIndex(levels, o => o.activeSelf));

        MenuInt("stat_strength_i").Value = 5;
        Engine.Frame(1 / 60f);
        Assert.Equal(5, Array.FindIndex(levels, o => o.activeSelf));
        // Lowering the value and running a frame leaves the view at level 5.
        MenuInt("stat_strength_i").Value = 4;
        Engine.Frame(1 / 60f);
        Assert.Equal(5, Array.FindIndex(levels, o => o.activeSelf));
    }
}
