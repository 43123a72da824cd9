/*
 * Drives the league flow through the game's own managers, each test in a fresh world booted to the
 * menu by GameWorld.Run and GameWorld.Boot. PlayLevel replays one level's start, scoring, save and
 * return to the menu, and CloseFinishedCup shows and closes the cup-finished ranking. The tests
 * check the star thresholds, tied ranks and trophies, a full cup with its reward, a lost run, and
 * the tutorial level kept out of the league. The first test runs twice on one save folder, so its
 * second world sees only what the first one saved.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The test bodies capture no locals because Run invokes the lambda's method again inside the new
/// world; that is why the first test passes folder to Run rather than using it inside.
/// </summary>
public class LeagueTests
{
    /// <summary>
    /// The cup most tests play; its five levels run from CANYON_LEVEL_01 upward, as the first test
    /// asserts.
    /// </summary>
    const CupConfig.CupID Cup = CupConfig.CupID.CANYON;

    /// <summary>
    /// One cup level as the game plays it: the start popup's OnClickStart, the loading scene's OnLevelLoading,
    /// the level start's UpdateSaveDataOnLevelStart (InitLevelFishDataStart needs the level's spawners, which
    /// are not here), the league part of LevelResultsSPController.StartResultScene and its StartMenuScene.
    /// </summary>
    static PlayerID PlayLevel(CupConfig.CupID cupID, LevelConfigurations.LevelID levelID, int myScore, int opScore, bool playerReachedFinish = true)
    {
        LevelManager levelManager = Singleton<LevelManager>.SharedInstance();
        LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
        SaveDataContainer sdc = Singleton<UserProfile>.SharedInstance().GetSaveData();

        leagueManager.SetSelectedCup(cupID);
        sdc.Save();
        // LoadLevel goes through the loading scene, and one frame is enough for it to become the
        // loaded level.
        levelManager.LoadLevel(levelID);
        Engine.Frame();
        Assert.Equal("LevelloadingScene", Application.loadedLevelName);
        levelManager.OnLevelLoading();
        // This records the state at the level's start, including opLevelScoreAtStart (used below
        // for the opponent's weight) and a first finishedCupRank that CheckSelectedCupFinished
        // later replaces.
        leagueManager.UpdateSaveDataOnLevelStart();

        PlayerID me = sdc.playerSaveData.leaguePlayerConfig.playerID;
        // For the tutorial the selected cup is _UNKOWN, and the opponent returned here is the
        // league's tutorialOpponent.
        PlayerID op = leagueManager.GetCurrentNPCOpponent(leagueManager.GetSelectedCup()).playerID;
        // A run that does not reach the finish scores 0, and that 0 feeds the stars, the weight,
        // the match record and the difficulty path; for example, 400 against 900 unfinished gives
        // 0 stars against 3.
        int myLevelScore = playerReachedFinish ? myScore : 0;
        leagueManager.UpdateCurrentLevelStars(myLevelScore, opScore);
        // The tutorial level only marks the tutorial finished and leaves the league's weights and
        // matches untouched.
        if (levelManager.IsRunningLevelTutorialLevel())
        {
            sdc.tutorialSaveData.tutorialLevelFinished = true;
        }
        else
        {
            // The player's weight adds up level by level: four levels of 200 then an unfinished
            // one give 800.
            sdc.leagueSaveData.SetWeight(cupID, me, sdc.leagueSaveData.GetWeight(cupID, me) + myLevelScore);
            // The opponent's weight is rebuilt from its score at the level's start plus this
            // level, not from its current weight.
            sdc.leagueSaveData.SetWeight(cupID, op, leagueManager.opLevelScoreAtStart + opScore);
            // The match keeps this level's scores only, not the running totals.
            sdc.leagueSaveData.SetMatchData(new LeagueSaveData.LeagueMatchData { cupID = cupID, player1 = me, player2 = op, weightPlayer1 = myLevelScore, weightPlayer2 = opScore });
            // After the cup's last level this sets finishedCupID and the final finishedCupRank;
            // before that finishedCupID stays _UNKOWN.
            leagueManager.CheckSelectedCupFinished();
        }
        // A win moves the difficulty path on and a loss counts a lose; a tie does neither.
        if (opScore < myLevelScore)
            Singleton<DifficultyPathManager>.SharedInstance().IncrementDifficultyPath();
        else if (opScore > myLevelScore)
            Singleton<DifficultyPathManager>.SharedInstance().IncrementLoseCount();

        levelManager.OnExitLevel();
        sdc.Save();
        Application.LoadLevel("MenuloadingScene");
        Engine.Frame();
        // The opponent is returned so tests can check its weight and that each level brought a
        // different one.
        return op;
    }

    /// <summary>
    /// Plays whatever level the cup has reached, so repeated calls walk through the cup in order.
    /// </summary>
    static PlayerID PlayCupLevel(CupConfig.CupID cupID, int myScore, int opScore, bool playerReachedFinish = true)
    {
        return PlayLevel(cupID, Singleton<LevelManager>.SharedInstance().GetCurrentCupLevel(cupID), myScore, opScore, playerReachedFinish);
    }

    /// <summary>The cup-finished ranking as MenuScreenSelectScenario shows it, closed with its back button.</summary>
    static void CloseFinishedCup(CupConfig.CupID cupID)
    {
        // Builds the camera, top panel, popup manager and voice groups the popups need in the
        // menu.
        GameWorld.MenuScene();
        Singleton<PopupManager>.SharedInstance().FadeInPopup(RankDisplayPopup.Create(cupID, RankDisplayPopup.RankDisplayType.CUP_FINISHED, null), true);
        // Lets the popup fade in before its back button is looked up by name.
        Engine.Run(1f);
        // Closing the ranking ends the cup, resetting finishedCupID, and brings up the reward
        // popup when a trophy was won.
        GameObject.Find("ButtonBack").SendMessage("OnClick");
        Engine.Run(1f);
    }

    [Fact]
    public void ACupPlayedToTheEndRanksPaysTheTrophyAndStartsAgain()
    {
        // One folder shared by both Runs, so the second world starts from what the first one
        // saved.
        string folder = GameWorld.NewSaveFolder();
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
            LevelManager levelManager = Singleton<LevelManager>.SharedInstance();
            SaveDataContainer sdc = Singleton<UserProfile>.SharedInstance().GetSaveData();
            List<LeagueSaveData.LeaguePlayerData> roster = leagueManager.GetCupPlayerList(Cup);
            // Six players per cup: the local player and five NPCs, one of which is marked strong.
            Assert.Equal(6, roster.Count);
            Assert.Equal(5, roster.FindAll(p => p.playerID.playerType == PlayerID.PlayerType.NPC).Count);
            Assert.Equal(roster.Find(p => p.isStrongPlayer).playerID.GetString(), leagueManager.GetStrongPlayer(Cup).GetString());

            List<string> opponents = new List<string>();
            for (int level = 0; level < 5; level++)
            {
                Assert.Equal(LevelConfigurations.LevelID.CANYON_LEVEL_01 + level, levelManager.GetCurrentCupLevel(Cup));
                // 500 against at most 104 is well over 125 percent, so each level gives 3 stars,
                // and the opponent scores differ per level.
                opponents.Add(PlayCupLevel(Cup, 500, 100 + level).GetString());
                Assert.Equal(3, leagueManager.currentLevelStars);
                Assert.Equal(level < 4 ? CupConfig.CupID._UNKOWN : Cup, sdc.leagueSaveData.finishedCupID);
            }
            Assert.Equal(5, new HashSet<string>(opponents).Count);
            Assert.Contains("LoadLevel: LevelloadingScene", Engine.Log);
            Assert.Equal(5, levelManager.GetPlayedCupMatchesCount(Cup));
            // First place is what pays the gold trophy counted next.
            Assert.Equal(1, sdc.leagueSaveData.finishedCupRank);
            Assert.Equal(1, leagueManager.GetTrophyCount(Cup, LeagueManager.Trophy.GOLD));
            Assert.Equal(0, leagueManager.GetTrophyCount(Cup, LeagueManager.Trophy.SILVER));

            // Back in the menu: the ranking closes the cup and the gold reward pays out.
            UnityEngine.Random.seed = 8;
            List<ItemConfig> unlocked = new List<ItemConfig>();
            // Collects every item unlocked from here on, so the reward can be told apart from a
            // money payout.
            ItemManager.EventOnItemUnlocked += unlocked.Add;
            int centsBefore = sdc.playerSaveData.money.GetAllInCents();
            CloseFinishedCup(Cup);
            PopupCupReward reward = Object.FindObjectOfType<PopupCupReward>();
            Assert.NotNull(reward);
            Assert.Equal("icon_big_trophy_gold", reward.transform.Find("PopupBackground/Trophy").GetComponent<UISprite>().spriteName);
            reward.transform.Find("PopupBackground/ButtonAccept").gameObject.SendMessage("OnClick");
            Engine.Run(1f);
            // Compared with == because a destroyed Unity object only equals null through Unity's
            // own equality, which Assert.Null does not use.
            Assert.True(reward == null);
            // Seed 8, set above, is what makes the gold reward an item here.
            Assert.Single(unlocked); // with this seed the gold reward is an item, not money
            Assert.True(Singleton<ItemManager>.SharedInstance().GetItemUnlocked(unlocked[0].itemID));
            Assert.Equal(centsBefore, sdc.playerSaveData.money.GetAllInCents());
        }, folder);

        // The next start reads it all back from the save data.
        GameWorld.Run(() =>
        {
            GameWorld.Boot();
            LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
            LeagueSaveData league = Singleton<UserProfile>.SharedInstance().GetSaveData().leagueSaveData;
            // The cup closed in the first world stays closed, and the played cup starts again from
            // level one with all weights at 0.
            Assert.Equal(CupConfig.CupID._UNKOWN, league.finishedCupID);
            Assert.Equal(1, leagueManager.GetTrophyCount(Cup, LeagueManager.Trophy.GOLD));
            Assert.Equal(1, leagueManager.GetTrophyCount(LeagueManager.Trophy.GOLD));
            Assert.Equal(6, leagueManager.GetCupPlayerList(Cup).Count);
            Assert.All(leagueManager.GetCupPlayerList(Cup), p => Assert.Equal(0, p.weight));
            Assert.Equal(0, Singleton<LevelManager>.SharedInstance().GetPlayedCupMatchesCount(Cup));
            Assert.Equal(LevelConfigurations.LevelID.CANYON_LEVEL_01, Singleton<LevelManager>.SharedInstance().GetCurrentCupLevel(Cup));
            // The reward item is saved as unlocked and still marked new.
            Assert.Contains(Singleton<UserProfile>.SharedInstance().GetSaveData().itemSaveData.itemDataList, d => d.unlocked && d.isNew);
        }, folder);
    }

    [Fact]
    public void StarsComeFromTheScoreAgainstTheOpponent() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
        // Traced from the rows: 125 percent or more of the other side's score gives 3 stars, 110
        // percent gives 2, a tie gives 1 each, and 0 against 0 gives none to either side.
        int[,] cases =
        {
            // my score, opponent's score, my stars, opponent's stars
            { 125, 100, 3, 0 },
            { 124, 100, 2, 0 },
            { 110, 100, 2, 0 },
            { 109, 100, 1, 0 },
            { 100, 100, 1, 1 },
            { 99, 100, 0, 1 },
            { 80, 100, 0, 3 },
            { 1, 0, 3, 0 },
            { 0, 0, 0, 0 },
        };
        for (int i = 0; i < cases.GetLength(0); i++)
        {
            leagueManager.UpdateCurrentLevelStars(cases[i, 0], cases[i, 1]);
            Assert.Equal((cases[i, 2], cases[i, 3]), (leagueManager.currentLevelStars, leagueManager.currentOpLevelStars));
        }
    });

    [Fact]
    public void TiedPlayersShareARankAndTheLocalPlayerIsListedFirst() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
        LeagueSaveData league = Singleton<UserProfile>.SharedInstance().GetSaveData().leagueSaveData;
        CupConfig.CupID cup = CupConfig.CupID.JUNGLE;
        PlayerID me = Singleton<UserProfile>.SharedInstance().GetSaveData().playerSaveData.leaguePlayerConfig.playerID;
        // NPCs in roster order, which is the order they receive npcWeights.
        List<PlayerID> npcs = leagueManager.GetCupPlayerList(cup).ConvertAll(p => p.playerID).FindAll(id => id.playerType == PlayerID.PlayerType.NPC);
        int[] npcWeights = { 100, 100, 50, 50, 0 };
        for (int i = 0; i < npcs.Count; i++)
            league.SetWeight(cup, npcs[i], npcWeights[i]);

        // The player is tied at 100 with the first two NPCs.
        league.SetWeight(cup, me, 100);
        List<LeagueSaveData.LeaguePlayerData> ranking = leagueManager.CreateRankedList(cup);
        // Among tied players the local player comes first in the list.
        Assert.Equal(PlayerID.PlayerType.LOCAL, ranking[0].playerID.playerType);
        Assert.Equal(new[] { 100, 100, 100, 50, 50, 0 }, ranking.ConvertAll(p => p.weight).ToArray());
        // Ranks are dense: tied players share one, and the next lower weight takes the next
        // number, so 100, 50 and 0 rank 1, 2 and 3.
        Assert.Equal(new[] { 1, 1, 2, 2, 3 }, npcs.ConvertAll(id => leagueManager.GetRank(ranking, cup, id)).ToArray());
        Assert.Equal(1, leagueManager.GetLocalPlayerRank(cup));
        Assert.Equal(LeagueManager.Trophy.GOLD, leagueManager.GetTrophyByRank(leagueManager.GetLocalPlayerRank(cup)));

        league.SetWeight(cup, me, 50);
        ranking = leagueManager.CreateRankedList(cup);
        Assert.Equal(PlayerID.PlayerType.LOCAL, ranking[2].playerID.playerType);
        // GetRankInList gives the position in the list (third), while GetLocalPlayerRank gives the
        // shared rank (2).
        Assert.Equal(3, leagueManager.GetRankInList(ranking, cup, me));
        Assert.Equal(2, leagueManager.GetLocalPlayerRank(cup));
        Assert.Equal(LeagueManager.Trophy.SILVER, leagueManager.GetTrophyByRank(2));

        league.SetWeight(cup, me, 0);
        Assert.Equal(3, leagueManager.GetLocalPlayerRank(cup));
        // Given null, it still returns position 5, which matches the current weights with the
        // player placed ahead of the NPC also at 0.
        Assert.Equal(5, leagueManager.GetRankInList(null, cup, me));
        Assert.Equal(LeagueManager.Trophy.NONE, leagueManager.GetTrophyByRank(4));
    });

    [Fact]
    public void ALostLevelScoresNothingAndCanCostTheTrophy() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
        SaveDataContainer sdc = Singleton<UserProfile>.SharedInstance().GetSaveData();
        LeagueSaveData league = sdc.leagueSaveData;
        PlayerID me = sdc.playerSaveData.leaguePlayerConfig.playerID;

        // Four wins of 200 against 100 put the player in first place before the last level.
        for (int level = 0; level < 4; level++)
            PlayCupLevel(Cup, 200, 100);
        Assert.Equal(1, leagueManager.GetLocalPlayerRank(Cup));

        // The last level: the player does not reach the finish and the opponent overtakes.
        int losesBefore = sdc.playerSaveData.difficultyPathLoseCounter;
        // 400 counts as 0 because the finish is not reached, so the opponent's 900 overtakes the
        // player's 800.
        PlayerID op = PlayCupLevel(Cup, 400, 900, false);
        Assert.Equal((0, 3), (leagueManager.currentLevelStars, leagueManager.currentOpLevelStars));
        Assert.Equal(800, league.GetWeight(Cup, me));
        Assert.Equal(900, league.GetWeight(Cup, op));
        LeagueSaveData.LeagueMatchData match = league.matchesList.Find(m => m.cupID == Cup && m.player2.IsEqualTo(op));
        Assert.Equal((0, 900), (match.weightPlayer1, match.weightPlayer2));
        Assert.Equal(losesBefore + 1, sdc.playerSaveData.difficultyPathLoseCounter);
        // The rank recorded at the level's start (first) is replaced by the final one.
        Assert.Equal(2, league.finishedCupRank);
        Assert.Equal((0, 1), (leagueManager.GetTrophyCount(Cup, LeagueManager.Trophy.GOLD), leagueManager.GetTrophyCount(Cup, LeagueManager.Trophy.SILVER)));
        CloseFinishedCup(Cup);
        Assert.Equal("icon_big_trophy_silver", Object.FindObjectOfType<PopupCupReward>().transform.Find("PopupBackground/Trophy").GetComponent<UISprite>().spriteName);
        // Calls the accept handler directly rather than sending a click.
        Object.FindObjectOfType<PopupCupReward>().OnClickAcceptButton(null);
        Engine.Run(1f);

        // The next round, every level lost: the cup ends without a placing, no trophy and no reward.
        for (int level = 0; level < 5; level++)
            PlayCupLevel(Cup, 300, 100 * (level + 1), false);
        Assert.Equal(Cup, league.finishedCupID);
        Assert.Equal(6, league.finishedCupRank);
        CloseFinishedCup(Cup);
        // A placing without a trophy brings no reward popup, while closing the ranking still ends
        // the cup.
        Assert.Null(Object.FindObjectOfType<PopupCupReward>());
        Assert.Equal(CupConfig.CupID._UNKOWN, league.finishedCupID);
        Assert.Equal((0, 1, 0), (leagueManager.GetTrophyCount(Cup, LeagueManager.Trophy.GOLD), leagueManager.GetTrophyCount(Cup, LeagueManager.Trophy.SILVER), leagueManager.GetTrophyCount(Cup, LeagueManager.Trophy.BRONZE)));
        // Closing the cup clears its played matches for the next round.
        Assert.Equal(0, Singleton<LevelManager>.SharedInstance().GetPlayedCupMatchesCount(Cup));
    });

    [Fact]
    public void TheTutorialLevelPlaysTheTutorialOpponentOutsideTheLeague() => GameWorld.Run(() =>
    {
        GameWorld.Boot();
        LeagueManager leagueManager = Singleton<LeagueManager>.SharedInstance();
        SaveDataContainer sdc = Singleton<UserProfile>.SharedInstance().GetSaveData();
        Assert.False(sdc.tutorialSaveData.tutorialLevelFinished);

        // The tutorial runs with no cup selected.
        PlayerID op = PlayLevel(CupConfig.CupID._UNKOWN, LevelConfigurations.LevelID.TUTORIAL_LEVEL, 300, 100);
        Assert.True(op.IsEqualTo(leagueManager.tutorialOpponent));
        Assert.True(sdc.tutorialSaveData.tutorialLevelFinished);
        Assert.Equal(3, leagueManager.currentLevelStars);
        Assert.Contains("Analytics [mnAnalytics0] view: Level", Engine.Log);
        Assert.DoesNotContain(Engine.Log, line => line.Contains("USER CHOICE"));
        // Nothing of the league is touched: no match, no weight and no cup level started.
        Assert.Empty(sdc.leagueSaveData.matchesList);
        Assert.All(sdc.leagueSaveData.playerList, p => Assert.Equal(0, p.weight));
        Assert.Equal(0, sdc.playerSaveData.GetCupLevelsStarted());
        Assert.Equal(CupConfig.CupID._UNKOWN, sdc.leagueSaveData.finishedCupID);
    });
}
