/*
 * Connects the game to the Facebook SDK. It initializes the SDK on wake, logs the player in, posts
 * scores and story actions, opens feed shares and friend invites, and rewards successful actions
 * with gene points stored in PlayerPrefs. Login state goes to the menu PlayMaker FSM as the "FB
 * logged" or "FB not logged" events, and new gene point totals are written into that FSM's
 * gene_points_i variable. A share or invite requested while signed out is recorded in nextAction
 * (and achievementId), and LoginCallback resumes it after a successful login. A fixed achievement
 * table, built in Awake, supplies the names, images and rewards used by achievement shares.
 */
using UnityEngine;
using Facebook.MiniJSON;
using Facebook;
using System.Collections.Generic;


public class FacebookGame : Singleton<FacebookGame>
{
    /// <summary>
    /// Menu FSM that receives login events and gene point totals; the callbacks check it before
    /// use, so they still save rewards to PlayerPrefs when it is unset.
    /// </summary>
    public PlayMakerFSM menuManager;
    /// <summary>
    /// Count of recorded invited friends, and also the index of the last id written into
    /// invitedUsers; persisted under "curInvitedUser".
    /// </summary>
    private int curInvitedUser = 0;
    /// <summary>
    /// Ids of friends who have already earned the invite bonus, persisted through PlayerPrefsX
    /// under "invitedUsers" with 500 slots.
    /// </summary>
    private string[] invitedUsers;

    /// <summary>
    /// Filled by initGameAchievements in Awake; the lookup methods search it in insertion order.
    /// </summary>
    private List<BiotixAchievement> gameAchievements;
    /// <summary>
    /// iOS id of the achievement being shared. It is kept across the login round trip and until
    /// achievementFeedCallback, which reads its reward and then clears it on every outcome.
    /// </summary>
    private string achievementId = null;

    /// <summary>
    /// Action to resume once a login that was started by a share or invite request succeeds.
    /// </summary>
    private enum NextAction
    {
        NONE,
        SHARE,
        SHARE_ACHIEVEMENT,
        INVITE_FRIENDS
    };

    private NextAction nextAction = NextAction.NONE; 
    void Awake()
    {
        // Keeps this object alive across scene loads, so pending callbacks and nextAction survive
        // menu changes.
        DontDestroyOnLoad(this);
        // Built before SDK init so that achievement lookups have data as soon as any caller runs.
        initGameAchievements();

        // The component stays disabled until FB.Init reports back through SetInit.
        this.enabled = false;
        FB.Init(this.SetInit, null);




        // Loads the recorded invite list and its counter; the 500 here matches the bound that
        // isUserInvited checks before writing.
        invitedUsers = PlayerPrefsX.GetStringArray("invitedUsers", string.Empty, 500);
        curInvitedUser = PlayerPrefs.GetInt("curInvitedUser", 0);
    }

    void Start()
    {

    }

    /// <summary>
    /// Starts a login that asks for three permissions, with LoginCallback handling the result. If
    /// the player is already logged in, it only tells the menu FSM so.
    /// </summary>
    public void fbLogin()
    {
        if (!FB.IsLoggedIn)
        {
            FB.Login("public_profile,user_friends,publish_actions", LoginCallback);

        }
        else
        {
            menuManager.Fsm.Event("FB logged");
        }
    }

    /// <summary>
    /// Init callback passed to FB.Init. It re-enables the component and reports the current login
    /// state to the menu FSM.
    /// </summary>
    void SetInit()
    {
        this.enabled = true; // "enabled" is a property inherited from MonoBehaviour

        if (FB.IsLoggedIn)
        {
            if (menuManager)
            {
                menuManager.Fsm.Event("FB logged");
            }
        }
        else
        {
            if (menuManager)
            {
                menuManager.Fsm.Event("FB not logged");
            }
        }
    }

    /// <summary>
    /// Handles the login result. A null result is only logged: no event is sent and nextAction
    /// stays set. An error sends "FB not logged". On success it grants the one-time login bonus and
    /// then resumes whatever nextAction holds.
    /// </summary>
    void LoginCallback(FBResult result)
    {
        if (result == null)
        {
            Debug.Log("FB result null");

            return;
        }

        if (result.Error != null)
        {
            if (menuManager)
            {
                menuManager.Fsm.Event("FB not logged");
            }
        }
        else
        {
            // A result without an error can still leave the player logged out; in that case no
            // event is sent and nextAction is left as it was.
            if (FB.IsLoggedIn)
            {
                if (menuManager)
                {
                    // This call sits inside the menuManager check, so it is made only when that
                    // FSM is assigned.
                    GA.API.Design.NewEvent("FB Login", 1.0f);
                    menuManager.Fsm.Event("FB logged");
                }

                // "pp_fb_reward" defaults to -1, meaning no bonus yet. Example: with 200 gene
                // points, a first login stores 1200 and sets the flag to 1, so later logins skip
                // this block.
                int rewarded = PlayerPrefs.GetInt("pp_fb_reward", -1);
                if (rewarded <= -1)
                {
                    int gp = PlayerPrefs.GetInt("pp_gene_points");
                    gp += 1000;

                    PlayerPrefs.SetInt("pp_gene_points", gp);
                    PlayerPrefs.SetInt("pp_fb_reward", 1);

                    if (menuManager)
                    {
                        menuManager.Fsm.GetFsmInt("gene_points_i").Value = gp;
                    }

                }

                // Each resumed method finds the player logged in and resets nextAction to NONE
                // itself, so a later login does not repeat the action.
                if (nextAction == NextAction.INVITE_FRIENDS)
                {
                    inviteFriends();
                }
                else if (nextAction == NextAction.SHARE)
                {
                    postFbFeed();
                }
                else if (nextAction == NextAction.SHARE_ACHIEVEMENT)
                {
                    postAchievementFeed(achievementId);
                }
                else
                {
                    nextAction = NextAction.NONE;
                }
            }
        }
    }

    /// <summary>
    /// Posts the score as a string form field to /me/scores. When logged out it only writes a log
    /// line and sends nothing.
    /// </summary>
    public void postScore(int score)
    {
        if (FB.IsLoggedIn)
        {
            var scoreData = new Dictionary<string, string>();
            scoreData["score"] = score.ToString();
            FB.API("/me/scores", Facebook.HttpMethod.POST, postScoreCallback, scoreData);
            Debug.Log("FB Post Score:" + score);
        }
        else
        {
            Debug.Log("FB Cannot Post Score:" + score + ". Not Logged In!");
        }
    }

    void postScoreCallback(FBResult result)
    {
        if (result != null)
        {
            Debug.Log("FB Post Score response:" + result.Text);
        }
        else
        {
            Debug.Log("FB failed to Post Score");
        }
    }

    /// <summary>
    /// Posts the "evolved" story action with one fixed object id under "dominant_species".
    /// </summary>
    public void postScoreStorie()
    {
        if (FB.IsLoggedIn)
        {
            var storyData = new Dictionary<string, string>();
            storyData["dominant_species"] = "717201674959441";

            FB.API("/me/biotix-game:evolved", Facebook.HttpMethod.POST, PostStorieCallback, storyData);
            Debug.Log("FB Post ScoreStorie.");
        }
        else
        {
            Debug.Log("FB Cannot Post ScoreStorie. Not Logged In!");
        }
    }

    /// <summary>
    /// Posts the "complete" story action for a level. Levels 0 to 30 each map to their own object
    /// id, and any other value, including negatives, falls to the default id.
    /// </summary>
    public void postLevelStorie(int lvl)
    {
        if (FB.IsLoggedIn)
        {


            var storyData = new Dictionary<string, string>();

            switch (lvl)
            {
                case 0: storyData["level"] = "255590351272812";
                    break;

                case 1: storyData["level"] = "796078010408905";
                    break;

                case 2: storyData["level"] = "659860234078355";
                    break;

                case 3: storyData["level"] = "1394783087445379";
                    break;

                case 4: storyData["level"] = "241621199337763";
                    break;

                case 5: storyData["level"] = "802864656396954";
                    break;

                case 6: storyData["level"] = "497417283707729";
                    break;

                case 7: storyData["level"] = "732259576784594";
                    break;

                case 8: storyData["level"] = "767962036566469";
                    break;

                case 9: storyData["level"] = "645677752136398";
                    break;

                case 10: storyData["level"] = "648942548485804";
                    break;

                case 11: storyData["level"] = "526704900770992";
                    break;

                case 12: storyData["level"] = "549116735184301";
                    break;

                case 13: storyData["level"] = "201775396683416";
                    break;

                case 14: storyData["level"] = "657481984298765";
                    break;

                case 15: storyData["level"] = "389707941173495";
                    break;

                case 16: storyData["level"] = "1413780702198819";
                    break;

                case 17: storyData["level"] = "418159201649693";
                    break;

                case 18: storyData["level"] = "614331618615812";
                    break;

                case 19: storyData["level"] = "474183389354584";
                    break;

                case 20: storyData["level"] = "1382014812060543";
                    break;

                case 21: storyData["level"] = "217046008481547";
                    break;

                case 22: storyData["level"] = "649979545040861";
                    break;

                case 23: storyData["level"] = "661720413871556";
                    break;

                case 24: storyData["level"] = "1397079897213216";
                    break;

                case 25: storyData["level"] = "656696764386725";
                    break;

                case 26: storyData["level"] = "1429307777306561";
                    break;

                case 27: storyData["level"] = "616147941767086";
                    break;

                case 28: storyData["level"] = "643803075684694";
                    break;

                case 29: storyData["level"] = "482936821817830";
                    break;

                case 30: storyData["level"] = "603616279710610";
                    break;

                default: storyData["level"] = "575907925833675";
                    break;
}


            FB.API("/me/biotix-game:complete", Facebook.HttpMethod.POST, PostStorieCallback, storyData);
            Debug.Log("FB Post LvlComplete:" + lvl);
        }
        else
        {
            Debug.Log("FB Cannot Post LvlComplete:" + lvl + " Not Logged In!");
        }
    }

    /// <summary>
    /// Posts the "achieve" story action for the given achievement object id.
    /// </summary>
    public void postAchievementStorie(string achObjID)
    {
        if (FB.IsLoggedIn)
        {
         

            var storyData = new Dictionary<string, string>();
            storyData["achievement"] = achObjID;

            FB.API("/me/biotix-game:achieve", Facebook.HttpMethod.POST, PostStorieCallback, storyData);
            Debug.Log("FB Post Achievement:" + achObjID);
        }
        else
        {
            Debug.Log("FB Cannot Post Achievement:" + achObjID + " Not Logged In!");
        }
    }

    /// <summary>
    /// Sends the same request as postAchievementStorie; only its log text differs.
    /// </summary>
    public void postRAchievementStorie(string achObjID)
    {
        if (FB.IsLoggedIn)
        {


            var storyData = new Dictionary<string, string>();
            storyData["achievement"] = achObjID;

            FB.API("/me/biotix-game:achieve", Facebook.HttpMethod.POST, PostStorieCallback, storyData);
            Debug.Log("FB Post RAchievement:" + achObjID);
        }
        else
        {
            Debug.Log("FB Cannot Post RAchievement:" + achObjID + " Not Logged In!");
        }
    }

    /// <summary>
    /// Shared callback for all three story posts; it only logs the response text.
    /// </summary>
    void PostStorieCallback(FBResult result)
    {
        Debug.Log("FB PostStorie Result:" + result.Text);
    }

    /// <summary>
    /// When signed out, it queues INVITE_FRIENDS and starts login; LoginCallback then calls this
    /// method again.
    /// </summary>
    public void inviteFriends()
    {
        // The dialog opens only when logged in; nextAction is cleared here so a later login does
        // not reopen it.
        if (FB.IsLoggedIn)
        {
            FB.AppRequest(
                message: "Come and play with me!",
                title: "Invite your friends",
                callback: inviteFriendsCallback
            );

            nextAction = NextAction.NONE;
        }
        else
        {
            nextAction = NextAction.INVITE_FRIENDS;
            fbLogin();
        }
    }

    /// <summary>
    /// Parses the dialog response. A "cancelled" key, or a response without "to", is treated as a
    /// cancel. Each id in "to" that isUserInvited has not recorded earns 150 gene points. Example:
    /// three ids with one already recorded gives invited = 2, so 300 points are added.
    /// </summary>
    void inviteFriendsCallback(FBResult result)
    {
        if (result != null)
        {
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            object obj = 0;
            List<object> users = new List<object>();

            if (responseObject.TryGetValue("cancelled", out obj))
            {
                Debug.Log("FB Invite: Request Canceled");
            }
            else if (responseObject.TryGetValue("to", out obj))
            {
                users = (List<object>)responseObject["to"];

                Debug.Log("FB Invite: Request Sent");
                int invited = 0;

                foreach (object user in users)
                {
                    // isUserInvited records every new id as it checks it, so the same id appearing
                    // twice in one response is rewarded only once.
                    if (!isUserInvited((string)user))
                    {
                        invited++;
                    }
                }

                int gp = PlayerPrefs.GetInt("pp_gene_points");
                gp += invited * 150;
                PlayerPrefs.SetInt("pp_gene_points", gp);

                if (menuManager)
                {
                    menuManager.Fsm.GetFsmInt("gene_points_i").Value = gp;
                }
                Debug.Log("Invited:" + invited + " friends");

            }
            else
            {
                Debug.Log("FB Invite: Request Canceled");
            }
        }
    }

    /// <summary>
    /// Opens the feed dialog with fixed game text and image. When logged out it queues SHARE and
    /// starts a login, and LoginCallback calls back in here.
    /// </summary>
    public void postFbFeed()
    {

        if (FB.IsLoggedIn)
        {

            FB.Feed(
                link: "https://www.facebook.com/appcenter/biotix-game",
                linkName: "Biotix",
                linkCaption: "I just played Biotix! Check this out!",
                linkDescription: "Immerse yourself in an epic war for survival, encounter tiny, yet deadly enemies, guide the smallest of beings to greatest victories, evolve and become the dominant species. ",
                picture: "http://game-media.example/biotix.png",
                mediaSource: "",
                actionName: "",
                actionLink: "",
                reference: "",
                properties: null,
                callback: feedCallback
            );

            nextAction = NextAction.NONE;
        }
        else
        {
            nextAction = NextAction.SHARE;
            fbLogin();
        }
    }

    /// <summary>
    /// An "id" key in the response marks a completed share. The 500-point bonus is paid only while
    /// "pp_rewardforsharing" is 0, so only the first successful share is rewarded.
    /// </summary>
    void feedCallback(FBResult result)
    {
        Debug.Log("FeedCB:" + result);
        string id = "id";

        if (result != null)
        {
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            object obj = 0;

            if (responseObject.TryGetValue("cancelled", out obj))
            {
                Debug.Log("FB Feed: Request Canceled");
            }
            else if (responseObject.TryGetValue(id, out obj))
            {
                Debug.Log("FB Feed: Request Sent");

                int gp = PlayerPrefs.GetInt("pp_gene_points");
                int sharedReward = PlayerPrefs.GetInt("pp_rewardforsharing",0);
                if (sharedReward==0)
                {
                    gp += 500;
                    PlayerPrefs.SetInt("pp_gene_points", gp);
                    if (menuManager)
                    {
                        menuManager.Fsm.GetFsmInt("gene_points_i").Value = gp;
                    }
                    sharedReward = 1;
                    PlayerPrefs.SetInt("pp_rewardforsharing", sharedReward);
                }
            }
            else
            {
                Debug.Log("FB Feed: Request Canceled");
            }

        }
        else
        {
            Debug.Log("FB Feed: Request Canceled");
        }
    }

    /// <summary>
    /// Fills the feed dialog from the achievement table entry that matches the given iOS id, and
    /// stores the id so the callback can pay that achievement's reward.
    /// </summary>
    public void postAchievementFeed(string achievementId)
    {
        if (FB.IsLoggedIn)
        {
            this.achievementId = achievementId;
            string user_message = "I just achieved " + getAchievementByIosId(achievementId).AchievementName + " in Biotix!";

            FB.Feed(
                link: "https://www.facebook.com/appcenter/biotix-game",
                linkName: getAchievementByIosId(achievementId).AchievementName + " in Biotix",
                linkCaption: user_message,
                linkDescription: getAchievementByIosId(achievementId).AchievementDescription,
                picture: getAchievementByIosId(achievementId).AchievementImageURL,
                mediaSource: "",
                actionName: "",
                actionLink: "",
                reference: "",
                properties: null,
                callback: achievementFeedCallback
            );

            nextAction = NextAction.NONE;
        }
        else
        {
            // Stored before login so that LoginCallback can hand the same id back to this method.
            this.achievementId = achievementId;
            nextAction = NextAction.SHARE_ACHIEVEMENT;
            fbLogin();
        }
    }
    /// <summary>
    /// Every outcome clears achievementId and sends "next_ac_view" to the GameController's
    /// ACManager FSM, so the achievement screen moves on whether or not the share went through.
    /// Only a response with an "id" key adds the achievement's reward.
    /// </summary>
    void achievementFeedCallback(FBResult result)
    {
        string id = "id";

        if (result != null)
        {
            var responseObject = Json.Deserialize(result.Text) as Dictionary<string, object>;
            object obj = 0;

            if (responseObject.TryGetValue("cancelled", out obj))
            {
                achievementId = null;
                Debug.Log("FB ACH Feed: Request Canceled");

                Singleton<GameController>.Instance.ACManager.Fsm.Event("next_ac_view");
            }
            else if (responseObject.TryGetValue(id, out obj))
            {
                Debug.Log("FB ACH Feed: Request Sent");
                int gp = PlayerPrefs.GetInt("pp_gene_points");
                // Reads achievementId before it is cleared below. Example: sharing "Not Alone"
                // adds its reward of 250.
                gp += getAchievementByIosId(achievementId).AchievementReward;
                PlayerPrefs.SetInt("pp_gene_points", gp);
                if (menuManager)
                {
                    menuManager.Fsm.GetFsmInt("gene_points_i").Value = gp;
                }
                achievementId = null;
                Singleton<GameController>.Instance.ACManager.Fsm.Event("next_ac_view");
            }
            else
            {
                achievementId = null;
                Debug.Log("FB ACH Feed: Request Canceled");

                Singleton<GameController>.Instance.ACManager.Fsm.Event("next_ac_view");
            }
        }
        else
        {
            achievementId = null;
            Debug.Log("FB ACH Feed: Request Canceled");

            Singleton<GameController>.Instance.ACManager.Fsm.Event("next_ac_view");
        }
    }

    /// <summary>
    /// Returns true for "0" or an id already in the list. Otherwise it records the id, saves the
    /// list and counter, and returns false. The counter is incremented before the write, so from a
    /// count of 0 the first new id goes to index 1.
    /// </summary>
    public bool isUserInvited(string user)
    {
        if (user.Equals("0"))
        {
            return true;
        }

        for (int i = 0; i < invitedUsers.Length; i++)
        {
            if (invitedUsers[i].Equals(user))
            {
                return true;
            }
        }

        // Once the counter reaches 500, new ids are no longer stored, but the counter still grows
        // and is saved, and false is still returned.
        ++curInvitedUser;

        if (curInvitedUser < 500)
        {
            invitedUsers[curInvitedUser] = user;
        }

        PlayerPrefsX.SetStringArray("invitedUsers", invitedUsers);
        PlayerPrefs.SetInt("curInvitedUser", curInvitedUser);

        return false;
    }

    /// <summary>
    /// Builds 25 entries: twenty progressive ones rewarding 250 gene points each, in groups of
    /// five, followed by five repeatable or one-time ones rewarding 100 each.
    /// </summary>
    void initGameAchievements()
    {
        gameAchievements = new List<BiotixAchievement>();

        gameAchievements.Add(new BiotixAchievement("Not Alone", "ac_spawned_500", "CgkI2duy6PAOEAIQAA", "694976090532904", "http://game-media.example/virions.png", 250, "Spawn 1000 viruses in an epic fight for survival"));
        gameAchievements.Add(new BiotixAchievement("Pack", "ac_spawned_2000", "CgkI2duy6PAOEAIQAQ", "267745410016711", "http://game-media.example/virions.png", 250, "Spawn 5000 viruses in an epic fight for survival"));
        gameAchievements.Add(new BiotixAchievement("Horde", "ac_spawned_5000", "CgkI2duy6PAOEAIQAg", "687344097952947", "http://game-media.example/virions.png", 250, "Spawn 10000 viruses in an epic fight for survival"));
        gameAchievements.Add(new BiotixAchievement("We Are The Swarm", "ac_spawned_10000", "CgkI2duy6PAOEAIQAw", "1375391369391660", "http://game-media.example/virions.png", 250, "Spawn 50000 viruses in an epic fight for survival"));
        gameAchievements.Add(new BiotixAchievement("Like Rabbits", "ac_spawned_50000", "CgkI2duy6PAOEAIQBA", "471786396258513", "http://game-media.example/virions.png", 250, "Spawn 100000 viruses in an epic fight for survival"));

        gameAchievements.Add(new BiotixAchievement("Monocellular", "ac_captured_50", "CgkI2duy6PAOEAIQBQ", "1458993600986848", "http://game-media.example/cells.png", 250, "Capture and assimilate 100 host cells on your way to total domination"));
        gameAchievements.Add(new BiotixAchievement("Pluricellular", "ac_captured_100", "CgkI2duy6PAOEAIQBg", "222517947932954", "http://game-media.example/cells.png", 250, "Capture and assimilate 500 host cells on your way to total domination"));
        gameAchievements.Add(new BiotixAchievement("Colony", "ac_captured_250", "CgkI2duy6PAOEAIQBw", "1411338835779149", "http://game-media.example/cells.png", 250, "Capture and assimilate 1000 host cells on your way to total domination"));
        gameAchievements.Add(new BiotixAchievement("Ecosystem", "ac_captured_500", "CgkI2duy6PAOEAIQCA", "1397581347160959", "http://game-media.example/cells.png", 250, "Capture and assimilate 3000 host cells on your way to total domination"));
        gameAchievements.Add(new BiotixAchievement("Bio Empire", "ac_captured_1000", "CgkI2duy6PAOEAIQCQ", "255176147984005", "http://game-media.example/cells.png", 250, "Capture and assimilate 6000 host cells on your way to total domination"));

        gameAchievements.Add(new BiotixAchievement("Local Infection", "ac_win_10", "CgkI2duy6PAOEAIQCg", "407726156037771", "http://game-media.example/wins.png", 250, "Win 10 battles and prove that you control one of the most dangerous species out there"));
        gameAchievements.Add(new BiotixAchievement("Airborne", "ac_win_50", "CgkI2duy6PAOEAIQCw", "1412921405615105", "http://game-media.example/wins.png", 250, "Win 50 battles and prove that you control one of the most dangerous species out there"));
        gameAchievements.Add(new BiotixAchievement("Contagious", "ac_win_100", "CgkI2duy6PAOEAIQDA", "668212859868168", "http://game-media.example/wins.png", 250, "Win 100 battles and prove that you control one of the most dangerous species out there"));
        gameAchievements.Add(new BiotixAchievement("Epidemic", "ac_win_250", "CgkI2duy6PAOEAIQDQ", "651832721540756", "http://game-media.example/wins.png", 250, "Win 250 battles and prove that you control one of the most dangerous species out there"));
        gameAchievements.Add(new BiotixAchievement("Pandemic", "ac_win_500", "CgkI2duy6PAOEAIQDg", "1411790069066879", "http://game-media.example/wins.png", 250, "Win 500 battles and prove that you control one of the most dangerous species out there"));

        gameAchievements.Add(new BiotixAchievement("Resistant", "ac_gene_10", "CgkI2duy6PAOEAIQDw", "228195317367139", "http://game-media.example/gene.png", 250, "Make 10 upgrades and evolve the dominant species"));
        gameAchievements.Add(new BiotixAchievement("Antibiotic", "ac_gene_20", "CgkI2duy6PAOEAIQEA", "420548551409901", "http://game-media.example/gene.png", 250, "Make 20 upgrades and evolve the dominant species"));
        gameAchievements.Add(new BiotixAchievement("Immune", "ac_gene_30", "CgkI2duy6PAOEAIQEQ", "1442616635956643", "http://game-media.example/gene.png", 250, "Make 30 upgrades and evolve the dominant species"));
        gameAchievements.Add(new BiotixAchievement("Incurable", "ac_gene_40", "CgkI2duy6PAOEAIQEg", "704409039609444", "http://game-media.example/gene.png", 250, "Make 40 upgrades and evolve the dominant species"));
        gameAchievements.Add(new BiotixAchievement("Lethal", "ac_gene_50", "CgkI2duy6PAOEAIQEw", "1438964853002845", "http://game-media.example/gene.png", 250, "Make 50 upgrades and evolve the dominant species"));

        gameAchievements.Add(new BiotixAchievement("Total Control", "ac_allhosts_loop", "CgkI2duy6PAOEAIQFA", "490063641102843", "http://game-media.example/repeatable.png", 100, "Capture all host cells in a battle"));
        gameAchievements.Add(new BiotixAchievement("Havoc", "ac_winfast_loop", "CgkI2duy6PAOEAIQFQ", "537134919716005", "http://game-media.example/repeatable.png", 100, "Complete a level in less than 25 seconds"));
        gameAchievements.Add(new BiotixAchievement("Absolute Domination", "ac_nonelost_loop", "CgkI2duy6PAOEAIQFg", "476154062494144", "http://game-media.example/repeatable.png", 100, "Complete a level without loosing any host cell"));
        gameAchievements.Add(new BiotixAchievement("Biohazard", "ac_winrow_loop", "CgkI2duy6PAOEAIQFw", "1519301021628452", "http://game-media.example/repeatable.png", 100, "Three consecutive wins"));
        gameAchievements.Add(new BiotixAchievement("Genesis", "ac_tutorial_once", "CgkI2duy6PAOEAIQGg", "211358199056057", "http://game-media.example/genesis.png", 100, "Tutorial completed"));
    }

    /// <summary>
    /// Returns the first entry whose iOS id matches, or null when none does; the callers in this
    /// class use the result without checking for null.
    /// </summary>
    public BiotixAchievement getAchievementByIosId(string iosId)
    {
        foreach (BiotixAchievement achievement in gameAchievements)
        {
            if (achievement.AchievementIdIOS.Equals(iosId))
            {
                return achievement;
            }
        }

        return null;
    }

    /// <summary>
    /// Same linear search as getAchievementByIosId, matching on the Android id.
    /// </summary>
    public BiotixAchievement getAchievementByAndroidId(string androidId)
    {
        foreach (BiotixAchievement achievement in gameAchievements)
        {
            if (achievement.AchievementIdAndroid.Equals(androidId))
            {
                return achievement;
            }
        }

        return null;
    }

    /// <summary>
    /// Same linear search, matching on the Facebook id.
    /// </summary>
    public BiotixAchievement getAchievementByFacebookId(string facebookId)
    {
        foreach (BiotixAchievement achievement in gameAchievements)
        {
            if (achievement.AchievementIdFacebook.Equals(facebookId))
            {
                return achievement;
            }
        }

        return null;
    }

}
